namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Wi-Fi and hotspot authentication settings.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Wifi : global::System.Configuration.ApplicationSettingsBase {
        
        private static Wifi defaultInstance = ((Wifi)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Wifi())));
        
        public static Wifi Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Refresh of the Wi-Fi networks.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:10")]
        public global::System.TimeSpan RefreshInterval {
            get {
                return ((global::System.TimeSpan)(this["RefreshInterval"]));
            }
        }
        
        /// <summary>
        /// Hotspot authentication checks asked closer than this run once.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan AuthenticationQuickRefresh {
            get {
                return ((global::System.TimeSpan)(this["AuthenticationQuickRefresh"]));
            }
        }
        
        /// <summary>
        /// Hotspot check interval while authenticated.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan WisprAuthenticatedInterval {
            get {
                return ((global::System.TimeSpan)(this["WisprAuthenticatedInterval"]));
            }
        }
        
        /// <summary>
        /// Hotspot check interval while not authenticated.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan WisprNotAuthenticatedInterval {
            get {
                return ((global::System.TimeSpan)(this["WisprNotAuthenticatedInterval"]));
            }
        }
        
        /// <summary>
        /// File of the stored hotspot credentials.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HotspotAuthentication")]
        public string AuthenticationParamsFileName {
            get {
                return ((string)(this["AuthenticationParamsFileName"]));
            }
        }
        
        /// <summary>
        /// How long stored hotspot credentials stay valid.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30.00:00:00")]
        public global::System.TimeSpan AuthenticationStampValidityPeriod {
            get {
                return ((global::System.TimeSpan)(this["AuthenticationStampValidityPeriod"]));
            }
        }
        
        /// <summary>
        /// Priority of a phone number read from the hotspot login.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int MsisdnRetrievalPriority {
            get {
                return ((int)(this["MsisdnRetrievalPriority"]));
            }
        }
        
        /// <summary>
        /// Download address of the Windows XP SP2 Wi-Fi update; empty: not offered.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string XpSp2PatchUrl {
            get {
                return ((string)(this["XpSp2PatchUrl"]));
            }
        }
        
        /// <summary>
        /// How long a Wi-Fi connection may take to come up.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan ConnectionTimeout {
            get {
                return ((global::System.TimeSpan)(this["ConnectionTimeout"]));
            }
        }
    }
}
