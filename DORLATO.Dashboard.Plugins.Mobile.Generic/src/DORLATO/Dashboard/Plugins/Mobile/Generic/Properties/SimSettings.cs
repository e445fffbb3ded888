/*
 * Holds application-scoped timeouts for the slower AT commands as TimeSpan values, read through
 * one shared Default instance. Each value comes from the application configuration, and the
 * attribute's default applies when the configuration has none. Because the settings are
 * application-scoped, they are read-only at run time.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Generic.Properties {
    
    
    /// <summary>
    /// Timeouts of the AT commands that take longer than the default command timeout.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class SimSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// This single instance is wrapped by ApplicationSettingsBase.Synchronized, so several
        /// threads can read it through Default.
        /// </summary>
        private static SimSettings defaultInstance = ((SimSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SimSettings())));
        
        /// <summary>
        /// Always returns the same wrapped instance created in the static field initializer.
        /// </summary>
        public static SimSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// Application scope gives the property a getter only. Without configuration it is 30
        /// seconds.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan LongCommandTimeout {
            get {
                // The indexer returns the configured or default value boxed, and the cast unboxes
                // it to TimeSpan.
                return ((global::System.TimeSpan)(this["LongCommandTimeout"]));
            }
        }
        
        /// <summary>
        /// Without configuration it is one minute.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan BearerChangesTimeout {
            get {
                return ((global::System.TimeSpan)(this["BearerChangesTimeout"]));
            }
        }
        
        /// <summary>
        /// Without configuration it is three minutes, the longest of the three.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:03:00")]
        public global::System.TimeSpan OperatorsSearchTimeout {
            get {
                return ((global::System.TimeSpan)(this["OperatorsSearchTimeout"]));
            }
        }
    }
}
