namespace DORLATO.Dashboard.Library.Properties {
    
    
    /// <summary>
    /// Usage counters storage.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class UsageSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static UsageSettings defaultInstance = ((UsageSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new UsageSettings())));
        
        public static UsageSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// File of the usage counters.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Usage")]
        public string UsageFilename {
            get {
                return ((string)(this["UsageFilename"]));
            }
        }
        
        /// <summary>
        /// File of the usage options.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UsageOptions")]
        public string UsageOptionsFileName {
            get {
                return ((string)(this["UsageOptionsFileName"]));
            }
        }
        
        /// <summary>
        /// Interval of the usage saving.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan SavingInterval {
            get {
                return ((global::System.TimeSpan)(this["SavingInterval"]));
            }
        }
    }
}
