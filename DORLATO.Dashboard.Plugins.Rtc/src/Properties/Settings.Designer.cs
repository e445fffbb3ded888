namespace DORLATO.Dashboard.Plugins.Rtc.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0100000000")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string NationalPhoneNumber {
            get {
                return ((string)(this["NationalPhoneNumber"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0033100000000")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string InternationalPhoneNumber {
            get {
                return ((string)(this["InternationalPhoneNumber"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Rtc")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RtcResName {
            get {
                return ((string)(this["RtcResName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("rtc_sga")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Realm {
            get {
                return ((string)(this["Realm"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}@{1}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string UserNameFormat {
            get {
                return ((string)(this["UserNameFormat"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.TimeSpan DisconnectionTimeout {
            get {
                return ((global::System.TimeSpan)(this["DisconnectionTimeout"]));
            }
        }
    }
}
