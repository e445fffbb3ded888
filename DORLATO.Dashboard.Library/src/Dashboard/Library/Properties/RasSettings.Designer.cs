namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Timings of the mobile connection.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class RasSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static RasSettings defaultInstance = ((RasSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RasSettings())));
        
        public static RasSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Statistics refresh of a young connection.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan ConnectionStatsInterval {
            get {
                return ((global::System.TimeSpan)(this["ConnectionStatsInterval"]));
            }
        }
        
        /// <summary>
        /// Statistics refresh once the connection is older than ConnectionStatsLongIntervalAfter.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan ConnectionStatsLongInterval {
            get {
                return ((global::System.TimeSpan)(this["ConnectionStatsLongInterval"]));
            }
        }
        
        /// <summary>
        /// Connection age after which the long statistics interval is used.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan ConnectionStatsLongIntervalAfter {
            get {
                return ((global::System.TimeSpan)(this["ConnectionStatsLongIntervalAfter"]));
            }
        }
        
        /// <summary>
        /// Time the SIM may stay in the registering state.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan RegistrationTimeout {
            get {
                return ((global::System.TimeSpan)(this["RegistrationTimeout"]));
            }
        }
    }
}
