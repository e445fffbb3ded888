/*
 * Holds the netsh command and two composite format strings for its arguments; they are read-only
 * from the application configuration through one synchronized shared instance.
 */
namespace DORLATO.Dashboard.Interop.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class ExternalCommands : global::System.Configuration.ApplicationSettingsBase {
        public ExternalCommands() {
        }
        private static ExternalCommands defaultInstance = ((ExternalCommands)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ExternalCommands())));
        
        public static ExternalCommands Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("netsh.exe")]
        public string NetSh {
            get {
                return ((string)(this["NetSh"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("interface ip set address name=\"{0}\" source=dhcp")]
        public string ActivateDhcp {
            get {
                return ((string)(this["ActivateDhcp"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("interface ip set address name=\"{0}\" source=static addr={1} mask={2}")]
        public string ActivateStaticAddress {
            get {
                return ((string)(this["ActivateStaticAddress"]));
            }
        }
    }
}
