/*
 * Read-only file names and argument strings for launching the remote assistance installer and
 * uninstaller. They come from the application configuration or the attribute defaults, through one
 * synchronized shared instance, and none has a setter.
 */
namespace DORLATO.Dashboard.Interop.Properties {
    
    
    /// <summary>
    /// Installer and uninstaller of the remote assistance tool, each with its silent-mode arguments.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class RemoteAssistance : global::System.Configuration.ApplicationSettingsBase {
        public RemoteAssistance() {
        }
        /// <summary>
        /// Synchronized wraps the single instance, so reads from several threads go through one
        /// lock.
        /// </summary>
        private static RemoteAssistance defaultInstance = ((RemoteAssistance)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RemoteAssistance())));
        
        public static RemoteAssistance Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("RemoteAssistanceSetup.exe")]
        public string InstallerAppName {
            get {
                return ((string)(this["InstallerAppName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/S")]
        public string InstallerArgs {
            get {
                return ((string)(this["InstallerArgs"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Uninstall.exe")]
        public string UninstallerAppName {
            get {
                return ((string)(this["UninstallerAppName"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/S")]
        public string UninstallerArgs {
            get {
                return ((string)(this["UninstallerArgs"]));
            }
        }
    }
}
