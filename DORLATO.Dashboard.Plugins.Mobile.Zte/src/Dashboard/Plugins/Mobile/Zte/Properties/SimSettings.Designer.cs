namespace DORLATO.Dashboard.Plugins.Mobile.Zte.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class SimSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static SimSettings defaultInstance = ((SimSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SimSettings())));
        
        public static SimSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan MinimalNetworkCheckInterval {
            get {
                return ((global::System.TimeSpan)(this["MinimalNetworkCheckInterval"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00.2")]
        public global::System.TimeSpan NdisInitializationWait {
            get {
                return ((global::System.TimeSpan)(this["NdisInitializationWait"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan SimReadyWait {
            get {
                return ((global::System.TimeSpan)(this["SimReadyWait"]));
            }
        }
    }
}
