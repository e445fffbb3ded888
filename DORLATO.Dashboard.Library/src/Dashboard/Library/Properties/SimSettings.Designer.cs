namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// SIM storage settings.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class SimSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static SimSettings defaultInstance = ((SimSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SimSettings())));
        
        public static SimSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// File of the stored SMS.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SmsStore")]
        public string SmsStoreFileName {
            get {
                return ((string)(this["SmsStoreFileName"]));
            }
        }
        
        /// <summary>
        /// Sending SMS is forbidden.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserCannotSendSms {
            get {
                return ((bool)(this["UserCannotSendSms"]));
            }
        }
        
        /// <summary>
        /// Refresh of the mobile network information.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan NetworkInfoRefreshInterval {
            get {
                return ((global::System.TimeSpan)(this["NetworkInfoRefreshInterval"]));
            }
        }
        
        /// <summary>
        /// Priority of a phone number read from the answer of the operator's parrot number.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int ParrotRetrievalPriority {
            get {
                return ((int)(this["ParrotRetrievalPriority"]));
            }
        }
        
        /// <summary>
        /// Refresh of the SMS stored on the SIM.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan SmsRefreshInterval {
            get {
                return ((global::System.TimeSpan)(this["SmsRefreshInterval"]));
            }
        }
    }
}
