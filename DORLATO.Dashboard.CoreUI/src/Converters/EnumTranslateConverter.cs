/*
 * Translates a value into a localized string. The bound values supply the value and a
 * ResourceManager, Prefix plus the value forms the lookup key, DefaultKey is tried when that key
 * has no entry, and the raw value is the last fallback.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;
using DORLATO.Dashboard.CoreUI.Properties;

namespace DORLATO.Dashboard.CoreUI.Converters
{
    public class EnumTranslateConverter : IMultiValueConverter
    {
        public string DefaultKey { get; set; }
        public string Prefix { get; set; }

        public EnumTranslateConverter()
        {
            this.DefaultKey = GlobalResources.EnumTranslateDefaultKey;
        }

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any input that is not exactly two items, including null, is returned unchanged.
            if ((values == null) || (values.Length != 2))
            {
                return values;
            }

            object value = values[0];                       
            //append prefix
            string key = this.Prefix + value;

            var resources = values[1] as ResourceManager;

            //first element are the result of unknown handling method, second resource manager
            if (resources != null)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    string result = resources.GetString(key);

                    if (result != null)
                        return result;

                    // DefaultKey starts as GlobalResources.EnumTranslateDefaultKey but can be
                    // replaced through its setter.
                    result = resources.GetString(this.DefaultKey);
                    if (result != null)
                        return result;
                }

                return value;
            }

            // When the second slot holds no ResourceManager, the whole input array is returned.
            return values;
        }


        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
