namespace DORLATO.SimEap.AuthLibrary.Properties {
    
    
    /// <summary>
    /// Settings of the SIM authentication. The authentication server has no default address: an
    /// operator configuration (or a test) names it.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>Runs the EAP exchange with the authentication server before the default authenticator.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool EapEnabled {
            get {
                return ((bool)(this["EapEnabled"]));
            }
        }
        
        /// <summary>Host name or address of the authentication server (RADIUS frames over TCP).</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ServerHost {
            get {
                return ((string)(this["ServerHost"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1812")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public int ServerPort {
            get {
                return ((int)(this["ServerPort"]));
            }
        }
        
        /// <summary>Send and receive timeout on the server connection, in milliseconds.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10000")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public int ServerTimeout {
            get {
                return ((int)(this["ServerTimeout"]));
            }
        }
        
        /// <summary>Secret shared with the server: key of the Message-Authenticator and of the response authenticator.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SharedSecret {
            get {
                return ((string)(this["SharedSecret"]));
            }
        }
        
        /// <summary>AID (hexadecimal) of the SIM's EAP application. Empty: the application answers on the basic channel.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string SimApplicationId {
            get {
                return ((string)(this["SimApplicationId"]));
            }
        }
        
        /// <summary>Page fetched to know whether the hotspot already lets traffic through. Empty: unknown.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string WisprTestUrl {
            get {
                return ((string)(this["WisprTestUrl"]));
            }
        }
        
        /// <summary>Hotspot log-off address. Empty: log-off is not supported.</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string WisprLogOff {
            get {
                return ((string)(this["WisprLogOff"]));
            }
        }
    }
}
