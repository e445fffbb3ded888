namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Settings of the mobile data device.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class DongleSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static DongleSettings defaultInstance = ((DongleSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DongleSettings())));
        
        public static DongleSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Connection types the administrator allows.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Ras, Ndis")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.MobileConnectionType AdminAllowedConnectionType {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.MobileConnectionType)(this["AdminAllowedConnectionType"]));
            }
        }
        
        /// <summary>
        /// How long a connection attempt may take.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:30")]
        public global::System.TimeSpan ConnectionTimeout {
            get {
                return ((global::System.TimeSpan)(this["ConnectionTimeout"]));
            }
        }
        
        /// <summary>
        /// How often the state of a connection attempt is checked.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:00.5")]
        public global::System.TimeSpan ConnectionCheckInterval {
            get {
                return ((global::System.TimeSpan)(this["ConnectionCheckInterval"]));
            }
        }
        
        /// <summary>
        /// Device reloads allowed within ReloadOverflowInterval before the overflow is reported.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int ReloadOverflowCount {
            get {
                return ((int)(this["ReloadOverflowCount"]));
            }
        }
        
        /// <summary>
        /// Period over which device reloads are counted.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan ReloadOverflowInterval {
            get {
                return ((global::System.TimeSpan)(this["ReloadOverflowInterval"]));
            }
        }
    }
}
