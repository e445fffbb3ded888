/*
 * A one-way value converter that formats non-empty phone number strings through a phone number
 * helper obtained from the factory.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Converters
{
    public class PhoneNumberFormatter : IValueConverter
    {
        public IPhoneNumberHelper PhoneNumberHelper { get; set; }

        /// <summary>
        /// The helper is created only when the factory's Helpers is non-null; otherwise
        /// PhoneNumberHelper stays null until it is set.
        /// </summary>
        public PhoneNumberFormatter()
        {
            if (Factory.Instance.Helpers != null)
            {
                this.PhoneNumberHelper = Factory.Instance.Helpers.CreatePhoneNumberHelper();
            }
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var phoneNumber = value as string;

            // Null, empty and non-string values come back unchanged and never reach the helper.
            if (string.IsNullOrEmpty(phoneNumber))
            {
                return value;
            }

            return this.PhoneNumberHelper.FormatLocal(phoneNumber);
        }

        /// <summary>
        /// Throws, so any binding that uses this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
