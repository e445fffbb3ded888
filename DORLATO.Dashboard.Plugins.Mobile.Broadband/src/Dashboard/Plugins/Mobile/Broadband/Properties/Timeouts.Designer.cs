namespace DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class Timeouts : global::System.Configuration.ApplicationSettingsBase {
        
        private static Timeouts defaultInstance = ((Timeouts)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Timeouts())));
        
        public static Timeouts Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:06")]
        public global::System.TimeSpan PinRequest {
            get {
                return ((global::System.TimeSpan)(this["PinRequest"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:06")]
        public global::System.TimeSpan SetContext {
            get {
                return ((global::System.TimeSpan)(this["SetContext"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan SetRegistrationPreference {
            get {
                return ((global::System.TimeSpan)(this["SetRegistrationPreference"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:02:00")]
        public global::System.TimeSpan NetworkScan {
            get {
                return ((global::System.TimeSpan)(this["NetworkScan"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:06")]
        public global::System.TimeSpan SmsConfiguration {
            get {
                return ((global::System.TimeSpan)(this["SmsConfiguration"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:20")]
        public global::System.TimeSpan ReadAllSms {
            get {
                return ((global::System.TimeSpan)(this["ReadAllSms"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:06")]
        public global::System.TimeSpan ReadSms {
            get {
                return ((global::System.TimeSpan)(this["ReadSms"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:45")]
        public global::System.TimeSpan SendSms {
            get {
                return ((global::System.TimeSpan)(this["SendSms"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:15")]
        public global::System.TimeSpan RadioState {
            get {
                return ((global::System.TimeSpan)(this["RadioState"]));
            }
        }
    }
}
