namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Timings of the device detection.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class DevicesSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static DevicesSettings defaultInstance = ((DevicesSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DevicesSettings())));
        
        public static DevicesSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Short wait grouping device change notifications.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:01")]
        public global::System.TimeSpan AvoidQuickRefreshSmall {
            get {
                return ((global::System.TimeSpan)(this["AvoidQuickRefreshSmall"]));
            }
        }
        
        /// <summary>
        /// Long wait grouping device change notifications.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:05")]
        public global::System.TimeSpan AvoidQuickRefreshLong {
            get {
                return ((global::System.TimeSpan)(this["AvoidQuickRefreshLong"]));
            }
        }
    }
}
