/*
 * Exposes the administrator's restrictions as application-scoped settings that are read-only at
 * run time: no property has a setter, and the values come from the application configuration. Each
 * property reads the settings indexer under its own name and falls back to its attribute default
 * when the configuration has no entry. The password token and salt work as a pair, while the two
 * name collections and the two All flags carry the restrictions. All of them are reached through
 * the one shared Default instance.
 */
namespace DORLATO.Dashboard.Settings.ApplicationScope {
    
    
    /// <summary>
    /// The administrator's restrictions on the user settings (ClientSettings, LibrarySettings).
    /// </summary>
    public sealed partial class LockedSettings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized sets the lock flag on this same instance and returns it, which is why the
        /// cast back succeeds. From then on, indexer access on the shared instance is serialized
        /// across threads.
        /// </summary>
        private static LockedSettings defaultInstance = ((LockedSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LockedSettings())));

        public static LockedSettings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Token that unlocks a locked setting: GetSHA1Hash(GetSHA1Hash(password) + Salt), compared
        /// ignoring case. While empty, no password unlocks.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Password {
            get {
                // The indexer key must equal the property name. Renaming the property without
                // changing the string makes the lookup fail at run time.
                return ((string)(this["Password"]));
            }
        }

        /// <summary>
        /// Salt feeds the second hash of the Password token, so both must come from the same
        /// configuration. Changing one alone makes every entered password fail the comparison.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Salt {
            get {
                return ((string)(this["Salt"]));
            }
        }

        /// <summary>
        /// Settings that the user changes only after the challenge, unless set to the admin value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" />")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection LockedSettingsNames {
            // The empty ArrayOfString default deserializes to an empty collection rather than
            // null, so callers can test membership without a null check.
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["LockedSettingsNames"]));
            }
        }

        /// <summary>
        /// Settings that always keep the admin value.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" />")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection DisabledSettingsNames {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["DisabledSettingsNames"]));
            }
        }

        /// <summary>
        /// Both All flags default to False when the configuration has no entry; the configured text
        /// is converted to bool when first read.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllSettingsLocked {
            get {
                return ((bool)(this["AllSettingsLocked"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllSettingsDisabled {
            get {
                return ((bool)(this["AllSettingsDisabled"]));
            }
        }
    }
}
