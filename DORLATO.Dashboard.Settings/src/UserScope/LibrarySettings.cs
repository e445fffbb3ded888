/*
 * Exposes the library services' user settings as typed properties over the indexer of
 * LockableSettingsBase, so every read passes the administrator's coercion and every write passes
 * OnSettingChanging, which can cancel it. Callers share the one synchronized Default instance.
 * Each property casts the object the indexer returns to its declared type, so a stored value of
 * another type makes that getter throw.
 */
namespace DORLATO.Dashboard.Settings.UserScope {
    
    
    /// <summary>
    /// Settings of the library services that the user changes, kept in user.config; changes pass
    /// the administrator's restrictions (see LockableSettingsBase).
    /// </summary>
    public sealed partial class LibrarySettings : global::DORLATO.Dashboard.Settings.Helpers.LockableSettingsBase {
        
        /// <summary>
        /// Synchronized makes the base serialize access from several threads, and the cast back is
        /// needed because it returns SettingsBase. Building the instance here reads no
        /// restrictions: LockableSettingsBase loads them on the first read of a setting, so a
        /// damaged configuration file fails there and not in this initializer.
        /// </summary>
        private static LibrarySettings defaultInstance = ((LibrarySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LibrarySettings())));

        public static LibrarySettings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// When nothing is stored, the base parses the text "True" into a bool; if the
        /// administrator disabled the setting, the getter still returns the admin value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AdsEnabled {
            get {
                return ((bool)(this["AdsEnabled"]));
            }
            // A write the admin rules refuse is cancelled in OnSettingChanging: the old value
            // stays and the caller gets no exception, so read the property back to learn whether
            // the change took.
            set {
                this["AdsEnabled"] = value;
            }
        }

        /// <summary>
        /// Set on the first launch; then the VPN profile is selected automatically.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoSelectVpnProfile {
            get {
                return ((bool)(this["AutoSelectVpnProfile"]));
            }
            set {
                this["AutoSelectVpnProfile"] = value;
            }
        }

        /// <summary>
        /// Key of the VPN profile selected last.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string VpnProfile {
            get {
                return ((string)(this["VpnProfile"]));
            }
            set {
                this["VpnProfile"] = value;
            }
        }

        /// <summary>
        /// Thresholds of the switch proposals, from the remote configuration; null until it gives them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SwitchParams Switch3GToWifi {
            // This read passes the same coercion as the others, so a disabled setting yields the
            // administrator's thresholds instead of the user's.
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SwitchParams)(this["Switch3GToWifi"]));
            }
            set {
                this["Switch3GToWifi"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SwitchParams SwitchWifiTo3G {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SwitchParams)(this["SwitchWifiTo3G"]));
            }
            set {
                this["SwitchWifiTo3G"] = value;
            }
        }

        /// <summary>
        /// Reports configuration given to the reports service.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration.ReportConfiguration Configuration {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration.ReportConfiguration)(this["Configuration"]));
            }
            set {
                // Every assignment, even of the object already stored, raises SettingChanging and
                // so runs the admin check, which may raise AdminSettingsChanging.
                this["Configuration"] = value;
            }
        }
    }
}
