/*
 * Read-only device settings, served through one shared instance; the values come from the
 * application configuration or, where absent, from the attribute defaults.
 */
namespace DORLATO.Dashboard.Interop.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class DevicesSettings : global::System.Configuration.ApplicationSettingsBase {
        public DevicesSettings() {
        }
        /// <summary>
        /// Synchronized wraps the single instance, so reads from several threads go through one
        /// lock.
        /// </summary>
        private static DevicesSettings defaultInstance = ((DevicesSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DevicesSettings())));
        
        public static DevicesSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("modem")]
        public string RasModemType {
            get {
                return ((string)(this["RasModemType"]));
            }
        }
    }
}
