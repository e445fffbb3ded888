/*
 * Turns a bound exception value into an array of exceptions to display, passing each one through
 * ExceptionsHandler.ExtractExceptionToShow so that wrapper exceptions are replaced by the ones
 * worth showing. A single Exception gives a one-element array, and a list gives an array of the
 * same length and order. Any other value, including null, is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using DORLATO.Dashboard.UI.Helpers;

using IValueConverter = System.Windows.Data.IValueConverter;

namespace DORLATO.Dashboard.UI.Converters
{
    public class ExceptionsToShowConverter : IValueConverter

    {
        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var e = value as Exception;

            if (e != null)
            { return new[] { ExceptionsHandler.ExtractExceptionToShow(e) }; }

            var exceptions = value as IList<Exception>;

            if (exceptions != null)
            {
                // Entries can be null, because extraction returns null for an empty
                // MultipleExceptions.
                var result = new Exception[exceptions.Count];

                for (var index = 0; index < exceptions.Count; index++)
                { result[index] = ExceptionsHandler.ExtractExceptionToShow(exceptions[index]); }

                return result;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        { throw new NotImplementedException(); }

        #endregion
    }
}
