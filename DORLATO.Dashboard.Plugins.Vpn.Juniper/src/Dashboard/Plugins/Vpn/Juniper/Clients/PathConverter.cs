/*
 * WPF converter that shows only the last folder name of a path string; for example,
 * "C:\Apps\Client" becomes "Client".
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients
{
    public class PathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string path = value as string;
            // Null, non-string or empty input is shown as an empty string.
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }

            DirectoryInfo directory = new DirectoryInfo(path);
            if (directory == null)
            {
                return string.Empty;
            }

            return directory.Name;
        }

        /// <summary>
        /// Always throws NotSupportedException, so bindings that use it must stay one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
