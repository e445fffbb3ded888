/*
 * Holds the client's per-user choices as user-scoped settings that can be read and assigned at run
 * time and are written out when Save is called. Every property reads and writes the settings
 * indexer under its own name. Each assignment passes through the base class, whose SettingChanging
 * hook is where a change can be refused. Defaults come from the attributes; properties without one
 * read null until assigned, namely the nullable flags, ConnectionsPriorities and UpdaterInfo. All
 * callers share the single Default instance, so a value set in one place is seen everywhere in the
 * process.
 */
namespace DORLATO.Dashboard.Settings.UserScope {
    
    
    /// <summary>
    /// Settings of the client that the user changes, kept in user.config; changes pass the
    /// administrator's restrictions (see LockableSettingsBase).
    /// </summary>
    public sealed partial class ClientSettings : global::DORLATO.Dashboard.Settings.Helpers.LockableSettingsBase {
        
        /// <summary>
        /// Synchronized marks this same instance for locked access and returns it, so the cast back
        /// holds and reads and writes from several threads are serialized.
        /// </summary>
        private static ClientSettings defaultInstance = ((ClientSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new ClientSettings())));

        /// <summary>
        /// Default is the one instance for the process. An assignment through it is visible at once
        /// to every reader, but it is lost at exit unless Save is called.
        /// </summary>
        public static ClientSettings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// Access point name chosen by the user; empty until one is chosen.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AccessPointName {
            get {
                // The indexer key must match the property name exactly; renaming one without the
                // other makes the lookup fail at run time.
                return ((string)(this["AccessPointName"]));
            }
            // The indexer raises SettingChanging before storing, and a handler that cancels leaves
            // the old value in place; otherwise PropertyChanged follows. Every setter below works
            // the same way.
            set {
                this["AccessPointName"] = value;
            }
        }

        /// <summary>
        /// Access point name used before the last change, to roll back to.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AccessPointNameBackup {
            get {
                return ((string)(this["AccessPointNameBackup"]));
            }
            // Nothing here copies AccessPointName into this setting. The caller has to write the
            // backup before changing the name, or a rollback will not find the old value.
            set {
                this["AccessPointNameBackup"] = value;
            }
        }

        /// <summary>
        /// The default text is converted to SwitcherMode by member name, so renaming the
        /// SemiAutomatic member breaks loading the default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SemiAutomatic")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.SwitcherMode ConnectionSwitcherMode {
            get {
                // A stored value that no longer names a SwitcherMode member cannot be converted
                // back, so renaming enum members also affects values already saved for users.
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.SwitcherMode)(this["ConnectionSwitcherMode"]));
            }
            set {
                this["ConnectionSwitcherMode"] = value;
            }
        }

        /// <summary>
        /// Starts True for a user with no stored value. SendReportsV2 is its own key, so a value
        /// stored under any other key is not read here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SendReportsV2 {
            get {
                return ((bool)(this["SendReportsV2"]));
            }
            set {
                this["SendReportsV2"] = value;
            }
        }

        /// <summary>
        /// Like SendReportsV2, this starts True, so it stays on until false is assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoUpdate {
            get {
                return ((bool)(this["AutoUpdate"]));
            }
            set {
                this["AutoUpdate"] = value;
            }
        }

        /// <summary>
        /// Defaults to False, so this is off until the user opts in.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowsAbroadConnections {
            get {
                return ((bool)(this["AllowsAbroadConnections"]));
            }
            set {
                this["AllowsAbroadConnections"] = value;
            }
        }

        /// <summary>
        /// Automatic is converted to MobileAccessTechnologyChoice by member name, as with
        /// ConnectionSwitcherMode.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Automatic")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.MobileAccessTechnologyChoice AccessTechnologyChoice {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.MobileAccessTechnologyChoice)(this["AccessTechnologyChoice"]));
            }
            set {
                this["AccessTechnologyChoice"] = value;
            }
        }

        /// <summary>
        /// The user's answer to the backup access point offer; null until asked.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> BupSelectionAnswer {
            // With no default attribute, reads return null until a value is assigned. True and
            // false are both answers, and assigning null returns to the unasked state.
            get {
                return ((global::System.Nullable<bool>)(this["BupSelectionAnswer"]));
            }
            set {
                this["BupSelectionAnswer"] = value;
            }
        }

        /// <summary>
        /// IsSimulatedDevice and the two Simulated strings are independent settings; the strings
        /// stay empty until set, whatever this flag holds.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsSimulatedDevice {
            get {
                return ((bool)(this["IsSimulatedDevice"]));
            }
            set {
                this["IsSimulatedDevice"] = value;
            }
        }

        /// <summary>
        /// Stored as a plain string with no format check here; a user who never set it reads the
        /// empty default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SimulatedInteractivePort {
            get {
                return ((string)(this["SimulatedInteractivePort"]));
            }
            set {
                this["SimulatedInteractivePort"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SimulatedModemDescription {
            get {
                return ((string)(this["SimulatedModemDescription"]));
            }
            set {
                this["SimulatedModemDescription"] = value;
            }
        }

        /// <summary>
        /// Set by the installer; null lets the Windows version decide.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> UseTransparentWindows {
            // Reads null when the installer never assigned it, and a bool test must handle that
            // separately from false.
            get {
                return ((global::System.Nullable<bool>)(this["UseTransparentWindows"]));
            }
            set {
                this["UseTransparentWindows"] = value;
            }
        }

        /// <summary>
        /// AllowPhonebookUcs2, AutoSaveDrafts and UseSmsChatView all start False, so each is off
        /// until the user assigns true.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AllowPhonebookUcs2 {
            get {
                return ((bool)(this["AllowPhonebookUcs2"]));
            }
            set {
                this["AllowPhonebookUcs2"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoSaveDrafts {
            get {
                return ((bool)(this["AutoSaveDrafts"]));
            }
            set {
                this["AutoSaveDrafts"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseSmsChatView {
            get {
                return ((bool)(this["UseSmsChatView"]));
            }
            set {
                this["UseSmsChatView"] = value;
            }
        }

        /// <summary>
        /// AllowNdis has no default attribute either, so it reads null until assigned; callers must
        /// handle null apart from true and false.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> AllowNdis {
            get {
                return ((global::System.Nullable<bool>)(this["AllowNdis"]));
            }
            set {
                this["AllowNdis"] = value;
            }
        }

        /// <summary>
        /// SilentRunAtWindowsStart starts False. The flag is only stored here; nothing in this
        /// class acts on Windows start.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SilentRunAtWindowsStart {
            get {
                return ((bool)(this["SilentRunAtWindowsStart"]));
            }
            set {
                this["SilentRunAtWindowsStart"] = value;
            }
        }

        /// <summary>
        /// Full is converted to ViewMode by member name. After an assignment and Save, the next
        /// launch reads the stored view back.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Full")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.ViewMode LatestView {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.ViewMode)(this["LatestView"]));
            }
            set {
                this["LatestView"] = value;
            }
        }

        /// <summary>
        /// Name of the interface culture; empty for the invariant culture.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CultureInfoName {
            // The setter stores any string without checking, so an assigned value must be a name
            // the culture lookup accepts.
            get {
                return ((string)(this["CultureInfoName"]));
            }
            set {
                this["CultureInfoName"] = value;
            }
        }

        /// <summary>
        /// ViewAbroadConsumption and NotifyConsumptionWhenConnected start False and are stored
        /// independently of AllowsAbroadConnections.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ViewAbroadConsumption {
            get {
                return ((bool)(this["ViewAbroadConsumption"]));
            }
            set {
                this["ViewAbroadConsumption"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool NotifyConsumptionWhenConnected {
            get {
                return ((bool)(this["NotifyConsumptionWhenConnected"]));
            }
            set {
                this["NotifyConsumptionWhenConnected"] = value;
            }
        }

        /// <summary>
        /// The three rendering flags below default to False and are read independently of one
        /// another.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseSoftwareOnlyRenderMode {
            get {
                return ((bool)(this["UseSoftwareOnlyRenderMode"]));
            }
            set {
                this["UseSoftwareOnlyRenderMode"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseLayoutRounding {
            get {
                return ((bool)(this["UseLayoutRounding"]));
            }
            set {
                this["UseLayoutRounding"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ImproveTextFormattingMode {
            get {
                return ((bool)(this["ImproveTextFormattingMode"]));
            }
            set {
                this["ImproveTextFormattingMode"] = value;
            }
        }

        /// <summary>
        /// Connections shown by the networks views, in order; Generic stands for the plug-ins of the
        /// view's group.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfMainConnectionType xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <MainConnectionType>Wifi</MainConnectionType>
  <MainConnectionType>Mobile</MainConnectionType>
  <MainConnectionType>Lan</MainConnectionType>
  <MainConnectionType>Generic</MainConnectionType>
</ArrayOfMainConnectionType>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.MainConnectionTypes DisplayedConnections {
            // The default XML deserializes to a MainConnectionTypes holding Wifi, Mobile, Lan and
            // Generic in that order, so a new user starts with that order.
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.MainConnectionTypes)(this["DisplayedConnections"]));
            }
            // Only assigning a whole collection goes through the indexer. Changing the returned
            // collection in place raises no SettingChanging and bypasses that check.
            set {
                this["DisplayedConnections"] = value;
            }
        }

        /// <summary>
        /// Connections in order of routing priority; null until the user orders them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.MainConnectionTypes ConnectionsPriorities {
            // Unlike DisplayedConnections, there is no default list, so this read must be
            // null-checked before enumerating.
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.MainConnectionTypes)(this["ConnectionsPriorities"]));
            }
            set {
                this["ConnectionsPriorities"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseComboBoxForWifiNetworks {
            get {
                return ((bool)(this["UseComboBoxForWifiNetworks"]));
            }
            set {
                this["UseComboBoxForWifiNetworks"] = value;
            }
        }

        /// <summary>
        /// Theme names; empty selects each helper's default theme.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ThemeColors {
            // The four theme strings are stored separately, so each can be empty while the others
            // name a theme.
            get {
                return ((string)(this["ThemeColors"]));
            }
            set {
                this["ThemeColors"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ThemeTemplates {
            get {
                return ((string)(this["ThemeTemplates"]));
            }
            set {
                this["ThemeTemplates"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ThemeIcons {
            get {
                return ((string)(this["ThemeIcons"]));
            }
            set {
                this["ThemeIcons"] = value;
            }
        }

        /// <summary>
        /// As with the other theme strings, an assignment only changes the stored value and raises
        /// the change events; it takes effect through code that reads it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ThemeRenderingSize {
            get {
                return ((string)(this["ThemeRenderingSize"]));
            }
            set {
                this["ThemeRenderingSize"] = value;
            }
        }

        /// <summary>
        /// Code of the operator selected last; "unknown" is the code of the unknown operator.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("unknown")]
        public string LatestOperator {
            // Any assigned code is stored as given; resetting the settings brings back unknown.
            get {
                return ((string)(this["LatestOperator"]));
            }
            set {
                this["LatestOperator"] = value;
            }
        }

        /// <summary>
        /// Updater to start at the next launch; null when none is pending.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Updates.UpdateLauncherInfo UpdaterInfo {
            // Returns null until an UpdateLauncherInfo is assigned, and assigning null clears the
            // pending launch.
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Updates.UpdateLauncherInfo)(this["UpdaterInfo"]));
            }
            set {
                this["UpdaterInfo"] = value;
            }
        }

        /// <summary>
        /// Defaults to True, unlike most flags here, so this is on until the user turns it off.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool NotifyVpnDisconnection {
            get {
                return ((bool)(this["NotifyVpnDisconnection"]));
            }
            set {
                this["NotifyVpnDisconnection"] = value;
            }
        }
    }
}
