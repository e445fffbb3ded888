/*
 * Application-scoped settings read through the one shared Default instance; RasDisconnection comes
 * from the application configuration, or from its declared default when the configuration leaves
 * it out.
 */
namespace DORLATO.Dashboard.Interop.Properties {
    
    
    /// <summary>
    /// How long a dial-up hang-up is waited for, at the least.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Timeouts : global::System.Configuration.ApplicationSettingsBase {
        public Timeouts() {
        }
        /// <summary>
        /// Synchronized wraps the single instance so that threads reading Default at the same time
        /// share one locked settings object.
        /// </summary>
        private static Timeouts defaultInstance = ((Timeouts)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Timeouts())));
        
        public static Timeouts Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The declared default 00:00:03 parses to a TimeSpan of three seconds; being
        /// application-scoped, the setting has no setter here.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:03")]
        public global::System.TimeSpan RasDisconnection {
            get {
                return ((global::System.TimeSpan)(this["RasDisconnection"]));
            }
        }
    }
}
