namespace DORLATO.Dashboard.Settings.ApplicationScope {
    
    
    /// <summary>
    /// Product identifiers that need special handling (read through Const.ProductsIds).
    /// </summary>
    public sealed partial class ProductsIds : global::System.Configuration.ApplicationSettingsBase {
        
        private static ProductsIds defaultInstance = ((ProductsIds)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ProductsIds())));

        public static ProductsIds Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Product ids of the Balong devices, which get the buffering serial reader.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" />")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection Balong {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["Balong"]));
            }
        }

        /// <summary>
        /// Product ids of the Samsung N150 netbooks.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" />")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection SamsungN150 {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["SamsungN150"]));
            }
        }

        /// <summary>
        /// Product id given to the virtual device of a WebTrotter reached over Wi-Fi; it is no USB id, so
        /// no real device shares it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WIFI")]
        public string WifiWebTrotter {
            get {
                return ((string)(this["WifiWebTrotter"]));
            }
        }
    }
}
