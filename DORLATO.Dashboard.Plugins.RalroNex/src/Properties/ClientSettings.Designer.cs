namespace DORLATO.Dashboard.Plugins.RalroNex.Properties {
    
    
    /// <summary>
    /// Settings of the WISPr client of the native library. The test pages and the log-off address have no default that
    /// names a host: an operator configuration (or a test) sets them.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class ClientSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static ClientSettings defaultInstance = ((ClientSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ClientSettings())));
        
        public static ClientSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool IsEnabled {
            get {
                return ((bool)(this["IsEnabled"]));
            }
        }
        
        /// <summary>Value of a Wi-Fi profile's Authenticator that this client serves first.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RalroNex")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string AuthenticatorName {
            get {
                return ((string)(this["AuthenticatorName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{0}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string DefaultUserNameFormat {
            get {
                return ((string)(this["DefaultUserNameFormat"]));
            }
        }
        
        /// <summary>Pages fetched in turn: a hotspot that holds the user answers with its WISPr page.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection WisprTestUrls {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["WisprTestUrls"]));
            }
        }
        
        /// <summary>Log-off address used until a login gives one.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string WisprSelritecLogOff {
            get {
                return ((string)(this["WisprSelritecLogOff"]));
            }
        }
    }
}
