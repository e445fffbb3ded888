/*
 * Supplies the group names shared by plug-ins and their listeners as read-only, application-scoped
 * strings. Each default equals its property's own name, so with no configuration entry the group
 * name is the property name. A configuration entry replaces the string for every reader at once,
 * which keeps plug-ins and listeners matched as long as both read the same property. The one
 * shared Default instance is the only way in.
 */
namespace DORLATO.Dashboard.Settings.ApplicationScope {
    
    
    /// <summary>
    /// Names of the plug-in groups: a plug-in sets its GroupName to one of them, and a listener
    /// registers for that name to receive the plug-ins of the group.
    /// </summary>
    public sealed partial class PluginsGroups : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized flags this instance for locked access and returns it unchanged, so every
        /// thread reads group names through the same object.
        /// </summary>
        private static PluginsGroups defaultInstance = ((PluginsGroups)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new PluginsGroups())));

        public static PluginsGroups Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MainTabs")]
        public string MainTabs {
            // Each getter reads the indexer under a key identical to the property name, so a new
            // group needs a new property whose key and name match.
            get {
                return ((string)(this["MainTabs"]));
            }
        }

        /// <summary>
        /// With no Vpn entry in the applicationSettings section, the attribute default makes this
        /// return "Vpn".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Vpn")]
        public string Vpn {
            get {
                return ((string)(this["Vpn"]));
            }
        }

        /// <summary>
        /// EditorTemplate and ReaderTemplate are separate settings with separate defaults, so
        /// overriding one leaves the other's group unchanged.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("EditorTemplate")]
        public string EditorTemplate {
            get {
                return ((string)(this["EditorTemplate"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ReaderTemplate")]
        public string ReaderTemplate {
            get {
                return ((string)(this["ReaderTemplate"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Usage")]
        public string Usage {
            get {
                return ((string)(this["Usage"]));
            }
        }

        /// <summary>
        /// FullViewNetworks and LightViewNetworks give each networks view its own group. That group
        /// is what the Generic entry of ClientSettings.DisplayedConnections expands to for that
        /// view.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FullViewNetworks")]
        public string FullViewNetworks {
            get {
                return ((string)(this["FullViewNetworks"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("LightViewNetworks")]
        public string LightViewNetworks {
            get {
                return ((string)(this["LightViewNetworks"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MainConfiguration")]
        public string MainConfiguration {
            get {
                return ((string)(this["MainConfiguration"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WisprClients")]
        public string WisprClients {
            get {
                return ((string)(this["WisprClients"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("AdsConfiguration")]
        public string AdsConfiguration {
            get {
                return ((string)(this["AdsConfiguration"]));
            }
        }

        /// <summary>
        /// This has the same default text as SharedResourcesNames.WifiConfiguration but is a
        /// distinct setting in a distinct class, so configuring one does not change the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("WifiConfiguration")]
        public string WifiConfiguration {
            get {
                return ((string)(this["WifiConfiguration"]));
            }
        }

        /// <summary>
        /// Defaults are fixed attribute text, and there is no setter, so only the configuration
        /// file can change a group name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("MsisdnRetrieval")]
        public string MsisdnRetrieval {
            get {
                return ((string)(this["MsisdnRetrieval"]));
            }
        }

        /// <summary>
        /// As with the others, the default here is the property name itself: reading SimHelpers
        /// without configuration yields "SimHelpers".
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SimHelpers")]
        public string SimHelpers {
            get {
                return ((string)(this["SimHelpers"]));
            }
        }
    }
}
