/*
 * Exposes, through the shared Default instance, the read-only, application-scoped name under which
 * a shared resource file is registered, taken from configuration or from the attribute default.
 */
namespace DORLATO.Dashboard.Settings.ApplicationScope {
    
    
    /// <summary>
    /// Names under which resource files shared by several assemblies are registered.
    /// </summary>
    public sealed partial class SharedResourcesNames : global::System.Configuration.ApplicationSettingsBase {
        
        private static SharedResourcesNames defaultInstance = ((SharedResourcesNames)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SharedResourcesNames())));

        public static SharedResourcesNames Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// This is separate from PluginsGroups.WifiConfiguration despite the identical default;
        /// overriding either in configuration leaves the other as it was.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WifiConfiguration")]
        public string WifiConfiguration {
            get {
                return ((string)(this["WifiConfiguration"]));
            }
        }
    }
}
