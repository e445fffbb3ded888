namespace DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class GlobalSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static GlobalSettings defaultInstance = ((GlobalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));
        
        public static GlobalSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsEnabled {
            get {
                return ((bool)(this["IsEnabled"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CanConnectOnError {
            get {
                return ((bool)(this["CanConnectOnError"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CanDisconnectOnError {
            get {
                return ((bool)(this["CanDisconnectOnError"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan MinimalNetworkCheckInterval {
            get {
                return ((global::System.TimeSpan)(this["MinimalNetworkCheckInterval"]));
            }
        }
        
        /// <summary>
        /// Activation errors reported as none after a connection; no default, so none is ignored.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public uint[] ConnectionIgnoredErrorCodes {
            get {
                return ((uint[])(this["ConnectionIgnoredErrorCodes"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public uint[] DisconnectionIgnoredErrorCodes {
            get {
                return ((uint[])(this["DisconnectionIgnoredErrorCodes"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SM")]
        public string SmsStorageName {
            get {
                return ((string)(this["SmsStorageName"]));
            }
        }
    }
}
