#pragma warning disable 1591
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources {
    /// <summary>
    /// Root elements of the router's XML documents, and the trace formats of the requests.
    /// </summary>
    internal sealed partial class ApiSettings : global::System.Configuration.ApplicationSettingsBase {
        private static ApiSettings defaultInstance = ((ApiSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ApiSettings())));
        public static ApiSettings Default {
            get {
                return defaultInstance;
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("response")]
        public string PreContentField {
            get {
                return ((string)(this["PreContentField"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("error")]
        public string ErrorTag {
            get {
                return ((string)(this["ErrorTag"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Request: {0}")]
        public string UriInfoLogMessageFormat {
            get {
                return ((string)(this["UriInfoLogMessageFormat"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Answer: {0}")]
        public string RawGetValueLogMessageFormat {
            get {
                return ((string)(this["RawGetValueLogMessageFormat"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Value: {0}")]
        public string ReadibleGetValueLogMessageFormat {
            get {
                return ((string)(this["ReadibleGetValueLogMessageFormat"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Posted: {0}")]
        public string RawPostValueLogMessageFormat {
            get {
                return ((string)(this["RawPostValueLogMessageFormat"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("From cache: {0}")]
        public string CacheInfoMessageFormat1 {
            get {
                return ((string)(this["CacheInfoMessageFormat1"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Cached: {0} for {1}")]
        public string CacheInfoMessageFormat2 {
            get {
                return ((string)(this["CacheInfoMessageFormat2"]));
            }
        }
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Removed from cache: {0}")]
        public string CacheInfoMessageFormat3 {
            get {
                return ((string)(this["CacheInfoMessageFormat3"]));
            }
        }
    }
}
#pragma warning restore 1591
