/*
 * Read-only, application-scoped settings reached through the shared Default instance. Each
 * property only casts the stored setting to a StringCollection; matching a process against the
 * entries is left to the caller.
 */
namespace DORLATO.Dashboard.Interop.Properties {
    
    
    /// <summary>
    /// Processes trusted besides those signed like the application: Paths lists executable paths,
    /// Certificates lists certificate subjects (case-insensitive regular expressions) or
    /// thumbprints. Both are empty unless the configuration names some.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class TrustedApps : global::System.Configuration.ApplicationSettingsBase {
        public TrustedApps() {
        }
        /// <summary>
        /// Synchronized lets several threads read the one shared instance through Default without
        /// further locking.
        /// </summary>
        private static TrustedApps defaultInstance = ((TrustedApps)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new TrustedApps())));
        
        public static TrustedApps Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// No DefaultSettingValue is declared, so the entries come from the application
        /// configuration alone.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection Paths {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Paths"]));
            }
        }
        
        /// <summary>
        /// Read through the same indexer as Paths; each string is one subject pattern or
        /// thumbprint, and the cast expects the stored setting to be a StringCollection.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection Certificates {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Certificates"]));
            }
        }
    }
}
