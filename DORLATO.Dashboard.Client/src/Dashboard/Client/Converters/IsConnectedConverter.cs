using System;
using System.Globalization;
using System.Windows.Data;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Converters
{
    /// <summary>
    /// Convertisseur qui retourne true si l'état état 'connecté' de la connexion internet, faux sinon.
    /// </summary>
    public class IsConnectedConverter : IValueConverter
    {
        /// <summary>
        /// Non-ConnectionState values, including null, pass through unchanged instead of becoming
        /// false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ConnectionState))
            {
                return value;
            }

            return (ConnectionState) value == ConnectionState.CONNECTED;
        }

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
