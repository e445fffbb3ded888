namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// VPN connection settings. No known host is set by default.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class VpnSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static VpnSettings defaultInstance = ((VpnSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new VpnSettings())));
        
        public static VpnSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Poll interval while a VPN connects.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan AsyncToSyncConnectionStep {
            get {
                return ((global::System.TimeSpan)(this["AsyncToSyncConnectionStep"]));
            }
        }
        
        /// <summary>
        /// Longest VPN connection wait.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:02:00")]
        public global::System.TimeSpan AsyncToSyncConnectionTimeout {
            get {
                return ((global::System.TimeSpan)(this["AsyncToSyncConnectionTimeout"]));
            }
        }
        
        /// <summary>
        /// Longest VPN disconnection wait.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan AsyncToSyncDisconnectionTimeout {
            get {
                return ((global::System.TimeSpan)(this["AsyncToSyncDisconnectionTimeout"]));
            }
        }
        
        /// <summary>
        /// Automatic VPN connection only for actions of the dashboard.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoConnectOnlyForInternalActions {
            get {
                return ((bool)(this["AutoConnectOnlyForInternalActions"]));
            }
        }
        
        /// <summary>
        /// Profile selected when no other one is.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FallbackProfileKey {
            get {
                return ((string)(this["FallbackProfileKey"]));
            }
        }
        
        /// <summary>
        /// Time given to one connectivity check download.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan CheckUrlTimeout {
            get {
                return ((global::System.TimeSpan)(this["CheckUrlTimeout"]));
            }
        }
        
        /// <summary>
        /// Time given to all connectivity checks.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan CheckUrlGlobalTimeout {
            get {
                return ((global::System.TimeSpan)(this["CheckUrlGlobalTimeout"]));
            }
        }
        
        /// <summary>
        /// Wait between two connectivity checks.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan CheckUrlWaitPeriod {
            get {
                return ((global::System.TimeSpan)(this["CheckUrlWaitPeriod"]));
            }
        }
        
        /// <summary>
        /// Hosts whose route tells the connection that carries the traffic.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<ArrayOfString xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public string[] KnownConnectionHosts {
            get {
                return ((string[])(this["KnownConnectionHosts"]));
            }
        }
    }
}
