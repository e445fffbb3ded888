namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Lock waits of the statistics.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class LockWait : global::System.Configuration.ApplicationSettingsBase {
        
        private static LockWait defaultInstance = ((LockWait)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LockWait())));
        
        public static LockWait Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Default lock wait of the statistics.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan CurrentStatsRefresh {
            get {
                return ((global::System.TimeSpan)(this["CurrentStatsRefresh"]));
            }
        }
        
        /// <summary>
        /// Lock wait of a statistics refresh.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan StatsRefresh {
            get {
                return ((global::System.TimeSpan)(this["StatsRefresh"]));
            }
        }
    }
}
