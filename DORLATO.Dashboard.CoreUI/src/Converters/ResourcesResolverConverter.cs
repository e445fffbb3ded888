/*
 * Works as the single-value counterpart of EnumTranslateConverter. The ResourceManager comes from
 * a property instead of a binding, and the lookup order is the prefixed key, then DefaultKey, then
 * the raw value.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows.Data;
using DORLATO.Dashboard.CoreUI.Properties;
using DORLATO.Dashboard.Core;

namespace DORLATO.Dashboard.CoreUI.Converters
{
    public class ResourcesResolverConverter : IValueConverter
    {
        public string DefaultKey { get; set; }
        public string Prefix { get; set; }
        /// <summary>
        /// Must be set before Convert runs with a non-empty key, since it is dereferenced without a
        /// null check.
        /// </summary>
        public ResourceManager ResourceManager { get; set; }

        public ResourcesResolverConverter()
        {
            this.DefaultKey = GlobalResources.EnumTranslateDefaultKey;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = this.Prefix + value;

            // With null Prefix and a null value the key is empty, so null passes straight through
            // without touching ResourceManager.
            if (!string.IsNullOrEmpty(key))
            {
                string result = this.ResourceManager.GetString(key);

                if (result != null)
                    return result;

                result = this.ResourceManager.GetString(this.DefaultKey);
                if (result != null)
                    return result;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
            //Very hard to implement because the resourcemanager does not allow to search values.
        }

        #endregion
    }
}
