/*
 * Value converter that wraps one bound object in a one-element array; converting back throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Globalization;
using DORLATO.DashBoard.Client.Properties;
using DORLATO.DashBoard.Core.Exceptions;

namespace DORLATO.DashBoard.Client.Converters
{
    class ElementToArrayConverter : IValueConverter
    {

        /// <summary>
        /// Convertit un objet en tableau contenant cet objet.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // A null value stays null instead of becoming an array holding null.
                return null;
            }

            return new[] { value };
        }

        /// <summary>
        /// Flattens an exception tree depth-first into list. Each exception is added first, then
        /// the children of a MultipleExceptions, then its InnerException chain. Example: A with
        /// inner B, where A holds C and D, gives A, C, D, B.
        /// </summary>
        private static void ExpandException(Exception exception, List<Exception> list)
        {
            while (exception != null)
            {
                list.Add(exception);
                MultipleExceptions multipleExceptions = exception as MultipleExceptions;
                if (multipleExceptions != null)
                {
                    foreach (Exception exception2 in multipleExceptions.Exceptions)
                    {
                        ExpandException(exception2, list);
                    }
                }
                exception = exception.InnerException;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
