/*
 * Keeps the shared user settings object (Settings) and the stored client settings in step in both
 * directions. LoadSettings copies stored values into Settings, coercing some of them against what
 * is currently allowed or available, while IsLoadingSettings is raised on this helper and on
 * ConfigurationActions. The change handlers wired in ListenForSettingsChanges copy each later edit
 * back into ClientSettings and queue SaveSettings through Save, and they skip that copy while the
 * load flag is up. Start with Windows and the SMS center number are read and written through their
 * own helpers instead of ClientSettings. Changes to admin-guarded settings are vetted by
 * CanChangeSettings, which may pass them, ask for confirmation, or ask for a password checked
 * against a salted hash.
 */
using DORLATO.Dashboard.Client.Interfaces;
using System;
using System.Globalization;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.Dashboard.Settings.Helpers;
using DORLATO.Dashboard.Settings.UserScope;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    /// <summary>
    /// Main configuration helper
    /// </summary>
    class SettingsHelper : BaseConfigurationChangesActionHelper, ISettingsHelper
    {
        /// <summary>
        /// tooling to act on special settings changes
        /// </summary>
        public ConfigurationChangedActionsHelper ConfigurationActions
        {
            // Set and subscribed in the constructor; an instance assigned later still gets the
            // loading flag from LoadSettings, but this class does not subscribe it to changes.
            get;
            set;
        }

        /// <summary>
        /// helper to deal with client settings
        /// </summary>
        public ClientSettings ClientSettingsHelper
        {
            get
            {
                // Each access returns the shared Default instance, so the handlers subscribed to
                // it, the values written back by the change handlers and SaveSettings all work on
                // the same object.
                return ClientSettings.Default;
            }
        }

        /// <summary>
        /// helper to deal with library settings
        /// </summary>
        public LibrarySettings LibrarySettingsHelper
        {
            get
            {
                // Shared Default instance; only its AdminSettingsChanging event is used here, and
                // SaveSettings does not save it.
                return LibrarySettings.Default;
            }
        }

        /// <summary>
        /// helper to deal with locked settings
        /// </summary>
        public LockedSettings LockedSettingsHelper
        {
            get
            {
                // Holds the stored password token and the salt read by ChallengeSettingsChanges
                // and CalculateToken; nothing in this class writes to it.
                return LockedSettings.Default;
            }
        }

        /// <summary>
        /// helper to deal with run at Windows start setting
        /// </summary>
        public RunAtWindowsStartSettingsHelper RunAtWindowsStartSettingsHelper
        {
            // Created once in the constructor; it is the source of Settings.RunAtWindowsStart on
            // load and the only place that value is written, since its change handler does not
            // call Save.
            get;
            private set;
        }

        /// <summary>
        /// helper to deal with sms center number setting
        /// </summary>
        public SmsCenterNumberHelper SmsCenterNumberSettingsHelper
        {
            // Created once in the constructor; like the run-at-start helper, it both supplies the
            // SMS center number on load and stores it on change without going through
            // ClientSettings.
            get;
            private set;
        }

        /// <summary>
        /// callback to ask for user confirmation on settings changes
        /// </summary>
        public Core.Interfaces.INotificationHandler NotificationHandler
        {
            // Not set by the constructor; it must be assigned before a Confirmed admin change is
            // vetted, because ConfirmSettingsChanges calls Ask on it directly.
            get;
            set;
        }

        /// <summary>
        /// Helper to deal with user setting data stored in a separate entity
        /// </summary>
        public Core.Interfaces.IMultiplePersistentsElementsHelper GenericSettingsHelper
        {
            // Not set by the constructor; Reset with the Global flag calls DeleteAll on it, so it
            // must be assigned before such a reset.
            get;
            set;
        }

        /// <summary>
        /// Initializes a new <see cref="SettingsHelper"/> instance.
        /// </summary>
        public SettingsHelper()
        {
            Settings = Services.UserSettings;
            // ConfigurationActions is built on the same Settings object, so both helpers react to
            // the same change events.
            ConfigurationActions = new ConfigurationChangedActionsHelper
            {
                Settings = Settings
            };
            // The actions helper subscribes before this helper does, so its handlers are attached
            // to the shared events ahead of the persistence handlers below.
            ConfigurationActions.ListenForSettingsChanges();
            RunAtWindowsStartSettingsHelper = new RunAtWindowsStartSettingsHelper();
            SmsCenterNumberSettingsHelper = new SmsCenterNumberHelper();
            // Subscribing last means every helper the handlers use already exists when the first
            // change event can arrive.
            ListenForSettingsChanges();
        }

        /// <summary>
        /// Monitors events sent by configuration
        /// </summary>
        void ListenForSettingsChanges()
        {
            // Both settings classes route admin-guarded edits to the same handler, which vets them
            // with no owner window. Subscriptions are never removed, so this must run once per
            // instance, as the constructor does; a second call would make every handler run twice.
            ClientSettingsHelper.AdminSettingsChanging += Default_AdminSettingsChanging;
            LibrarySettingsHelper.AdminSettingsChanging += Default_AdminSettingsChanging;
            // Every handler below follows one pattern: ignore the event while IsLoadingSettings is
            // set, otherwise copy the new value into the matching ClientSettings property and call
            // Save. RunAtWindowsStart and SmsCenterNumber are the exceptions, as their helpers
            // store the value themselves.
            Settings.ConnectionSwitcherModeChanged += OnConnectionSwitcherModeChanged;
            Settings.AccessPointNameChanged += OnAccessPointNameChanged;
            Settings.AccessPointNameBackupChanged += OnAccessPointNameBackupChanged;
            Settings.SendReportsChanged += OnSendReportsChanged;
            Settings.AutoUpdateChanged += OnAutoUpdateChanged;
            Settings.AllowsAbroadConnectionsChanged += OnAllowsAbroadConnectionsChanged;
            Settings.AccessTechnologyChanged += OnAccessTechnologyChanged;
            Settings.BupSelectionAnswerChanged += OnBupSelectionAnswerChanged;
            Settings.IsSimulatedDeviceChanged += OnIsSimulatedDeviceChanged;
            Settings.InteractivePortChanged += OnInteractivePortChanged;
            Settings.ModemFriendlyNameChanged += OnModemFriendlyNameChanged;
            Settings.AllowsWindowsTransparencyChanged += OnAllowsWindowsTransparencyChanged;
            Settings.AutoSaveDraftsChanged += OnAutoSaveDraftsChanged;
            Settings.UseSmsChatViewChanged += OnUseSmsChatViewChanged;
            Settings.AllowNdisChanged += OnAllowNdisChanged;
            Settings.RunAtWindowsStartChanged += OnRunAtWindowsStartChanged;
            Settings.SilentRunAtWindowsStartChanged += OnSilentRunAtWindowsStartChanged;
            Settings.SmsCenterNumberChanged += OnSmsCenterNumberChanged;
            Settings.WindowModeChanged += Settings_WindowModeChanged;
            Settings.CultureInfoChanged += Settings_CultureInfoNameChanged;
            Settings.ViewAbroadConsumptionChanged += Settings_ViewAbroadConsumptionChanged;
            Settings.NotifyConsumptionWhenConnectedChanged += Settings_NotifyConsumptionWhenConnectedChanged;
            Settings.AllowPhonebookUcs2Changed += Settings_AllowPhonebookUcs2Changed;
            Settings.UseSoftwareOnlyRenderModeChanged += Settings_UseSoftwareOnlyRenderModeChanged;
            Settings.UseLayoutRoundingChanged += Settings_UseLayoutRoundingChanged;
            Settings.ImproveTextFormattingModeChanged += Settings_ImproveTextFormattingModeChanged;
            Settings.DisplayedConnectionsChanged += Settings_DisplayedConnectionsChanged;
            Settings.ConnectionsPrioritiesChanged += Settings_ConnectionsPrioritiesChanged;
            Settings.UseComboBoxForWifiNetworksChanged += Settings_UseComboBoxForWifiNetworksChanged;
            Settings.ThemeColorsChanged += Settings_ThemeColorsChanged;
            Settings.ThemeTemplatesChanged += Settings_ThemeTemplatesChanged;
            Settings.ThemeIconsChanged += Settings_ThemeIconsChanged;
            Settings.ThemeRenderingSizeChanged += Settings_ThemeRenderingSizeChanged;
        }

        /// <summary>
        /// Bootstrap bonus configuration mechanisms
        /// </summary>
        public void Initialize()
        {
            // Bootstraps only the actions helper; the persistence handlers were already wired by
            // the constructor.
            ConfigurationActions.Initialize();
        }

        /// <summary>
        /// Loads user settings
        /// </summary>
        /// <param name="section">triggers the load of a specific part of the settings</param>
        public void LoadSettings(SettingsSection section)
        {
            try
            {
                // Both flags must be up while values are assigned, because each assignment below
                // raises a change event. Without the flag the handlers would write the just-loaded
                // value straight back into ClientSettings and queue a save, and
                // ConfigurationActions receives the same flag.
                IsLoadingSettings = true;
                ConfigurationActions.IsLoadingSettings = true;
                // Sections are flags, so one call can load several; for example, Global together
                // with SmsCenterNumber runs the first and third blocks and skips Culture.
                if (EnumHelper.HasFlag(section, SettingsSection.Global))
                {
                    Settings.ConnectionSwitcherMode = ClientSettingsHelper.ConnectionSwitcherMode;
                    Settings.AccessPointName = ClientSettingsHelper.AccessPointName;
                    Settings.AccessPointNameBackup = ClientSettingsHelper.AccessPointNameBackup;
                    // Names differ between the two sides (SendReports is stored as SendReportsV2,
                    // InteractivePort as SimulatedInteractivePort, WindowMode as LatestView, and
                    // so on). Each handler writes back to the same stored property read here, so a
                    // rename must change both places.
                    Settings.SendReports = ClientSettingsHelper.SendReportsV2;
                    Settings.AutoUpdate = ClientSettingsHelper.AutoUpdate;
                    Settings.AllowsAbroadConnections = ClientSettingsHelper.AllowsAbroadConnections;
                    // A stored technology choice that is not among
                    // Settings.AllowedAccessTechnologiesChoices is replaced by the enum's zero
                    // value; see CoerceValue.
                    Settings.AccessTechnology = CoerceValue(ClientSettingsHelper.AccessTechnologyChoice);
                    Settings.BupSelectionAnswer = ClientSettingsHelper.BupSelectionAnswer;
                    Settings.IsSimulatedDevice = ClientSettingsHelper.IsSimulatedDevice;
                    Settings.InteractivePort = ClientSettingsHelper.SimulatedInteractivePort;
                    Settings.ModemFriendlyName = ClientSettingsHelper.SimulatedModemDescription;
                    Settings.AllowsWindowsTransparency = ClientSettingsHelper.UseTransparentWindows;
                    Settings.AllowPhonebookUcs2 = ClientSettingsHelper.AllowPhonebookUcs2;
                    Settings.AutoSaveDrafts = ClientSettingsHelper.AutoSaveDrafts;
                    Settings.UseSmsChatView = ClientSettingsHelper.UseSmsChatView;
                    Settings.AllowNdis = ClientSettingsHelper.AllowNdis;
                    // Read from the run-at-start helper rather than from ClientSettings, so it
                    // reflects what that helper reports at load time.
                    Settings.RunAtWindowsStart = RunAtWindowsStartSettingsHelper.GetRunAtWindowsStart();
                    Settings.SilentRunAtWindowsStart = ClientSettingsHelper.SilentRunAtWindowsStart;
                    Settings.WindowMode = ClientSettingsHelper.LatestView;
                    Settings.ViewAbroadConsumption = ClientSettingsHelper.ViewAbroadConsumption;
                    Settings.NotifyConsumptionWhenConnected = ClientSettingsHelper.NotifyConsumptionWhenConnected;
                    Settings.UseSoftwareOnlyRenderMode = ClientSettingsHelper.UseSoftwareOnlyRenderMode;
                    Settings.UseLayoutRounding = ClientSettingsHelper.UseLayoutRounding;
                    Settings.ImproveTextFormattingMode = ClientSettingsHelper.ImproveTextFormattingMode;
                    Settings.DisplayedConnections = ClientSettingsHelper.DisplayedConnections;
                    Settings.ConnectionsPriorities = ClientSettingsHelper.ConnectionsPriorities;
                    Settings.UseComboBoxForWifiNetworks = ClientSettingsHelper.UseComboBoxForWifiNetworks;
                    // Each theme name goes through its own helper's GetThemeOrDefault, so a stored
                    // name is replaced by the name of the theme returned for it, or by null when
                    // none is returned.
                    Settings.ThemeColors = CoerceValue(ClientSettingsHelper.ThemeColors, Root.ColorsHelper);
                    Settings.ThemeTemplates = CoerceValue(ClientSettingsHelper.ThemeTemplates, Root.ThemesHelper);
                    Settings.ThemeIcons = CoerceValue(ClientSettingsHelper.ThemeIcons, Root.IconsHelper);
                    Settings.ThemeRenderingSize = CoerceValue(ClientSettingsHelper.ThemeRenderingSize, Root.RenderingSizeHelper);
                    // Both values come from the admin configuration; no handler is wired for them,
                    // so they are never written back to ClientSettings.
                    Settings.SettingsLocked = AdminConfigurationHelper.HasLockedSettings();
                    Settings.CanLockSettings = Settings.SettingsLocked;
                }
                if (EnumHelper.HasFlag(section, SettingsSection.Culture))
                {
                    // An empty or unparsable stored name yields InvariantCulture, which
                    // CoerceValue then passes through unchanged.
                    CultureInfo cultureInfo = ReadCultureInfo();
                    Settings.CultureInfo = CoerceValue(cultureInfo);
                }
                if (EnumHelper.HasFlag(section, SettingsSection.SmsCenterNumber))
                {
                    // Only this section reads the SMS center number, so a load without this flag
                    // keeps the previous value in Settings.
                    Settings.SmsCenterNumber = SmsCenterNumberSettingsHelper.GetSmsCenterNumber();
                }
                TraceWriter.WriteLine(TraceWriterLevel.Medium, DiagnosticSwitches.Settings, "Settings loaded");
            }
            finally
            {
                // Cleared in finally, so a read that throws cannot leave the handlers muted for
                // good.
                IsLoadingSettings = false;
                ConfigurationActions.IsLoadingSettings = false;
            }
        }

        /// <summary>
        /// Read user interface culture information from user settings
        /// </summary>
        /// <returns>A culture info instance</returns>
        private CultureInfo ReadCultureInfo()
        {
            // A null or empty name skips parsing entirely and goes straight to the invariant
            // fallback.
            if (!String.IsNullOrEmpty(ClientSettingsHelper.CultureInfoName))
            {
                try
                {
                    // The CultureInfo constructor throws for an unknown name; the exception is
                    // traced and the method falls back to the invariant culture rather than
                    // failing the whole load.
                    return new CultureInfo(ClientSettingsHelper.CultureInfoName);
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteException(TraceWriterLevel.Medium, DiagnosticSwitches.UICulture, ex);
                }
            }
            return CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// Resets settings
        /// </summary>
        /// <param name="section">triggers a reset of a specific part of the settings</param>
        public void Reset(SettingsSection section)
        {
            // Global clears the separately stored generic settings, the client settings and the
            // run-at-start choice; GenericSettingsHelper must already be assigned for this.
            if (EnumHelper.HasFlag(section, SettingsSection.Global))
            {
                GenericSettingsHelper.DeleteAll();
                ClientSettingsHelper.Reset();
                RunAtWindowsStartSettingsHelper.Reset();
            }
            if (EnumHelper.HasFlag(section, SettingsSection.SmsCenterNumber))
            {
                SmsCenterNumberSettingsHelper.Reset();
            }
            // ServicesBar only calls UseOperatorServices; LoadSettings has no block for it, so the
            // reload that follows does nothing for this flag but trace.
            if (EnumHelper.HasFlag(section, SettingsSection.ServicesBar))
            {
                Services.ServicesBarItemsService.UseOperatorServices();
            }
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Medium, DiagnosticSwitches.Settings, "Settings reset: {0}", section);
            // Reloading with the same section pushes the reset values into Settings under the
            // loading flag, so the change events from the reload neither copy them back nor queue
            // a save. A Culture flag resets nothing here, but it is still reloaded from whatever
            // name ClientSettings now holds.
            LoadSettings(section);
        }

        /// <summary>
        /// Saves settings
        /// </summary>
        public void SaveSettings()
        {
            // Only ClientSettings is saved; the run-at-start choice and the SMS center number are
            // stored by their own helpers when they are set.
            ClientSettingsHelper.Save();
            TraceWriter.WriteLine(TraceWriterLevel.Medium, DiagnosticSwitches.Settings, "Settings saved");
        }


        /// <summary>
        /// Set the DORLATO Dashboard display mode
        /// </summary>
        void OnConnectionSwitcherModeChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ConnectionSwitcherMode = Settings.ConnectionSwitcherMode;
                Save();
            }
        }

        /// <summary>
        /// Set the access point name
        /// </summary>
        void OnAccessPointNameChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AccessPointName = Settings.AccessPointName;
                Save();
            }
        }

        /// <summary>
        /// Set the access point name backup
        /// </summary>
        void OnAccessPointNameBackupChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AccessPointNameBackup = Settings.AccessPointNameBackup;
                Save();
            }
        }

        /// <summary>
        /// Set whether application sends reports
        /// </summary>
        void OnSendReportsChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                // Written to SendReportsV2, the same property LoadSettings reads the value from.
                ClientSettingsHelper.SendReportsV2 = Settings.SendReports;
                Save();
            }
        }

        /// <summary>
        /// Set whether application auto updates
        /// </summary>
        void OnAutoUpdateChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AutoUpdate = Settings.AutoUpdate;
                Save();
            }
        }

        /// <summary>
        /// Set whether abroad connections are allowed
        /// </summary>
        void OnAllowsAbroadConnectionsChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AllowsAbroadConnections = Settings.AllowsAbroadConnections;
                Save();
            }
        }

        /// <summary>
        /// Set browsing connection priority
        /// </summary>
        void OnAccessTechnologyChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AccessTechnologyChoice = Settings.AccessTechnology;
                Save();
            }
        }

        /// <summary>
        /// Set whether user decided to save connections
        /// </summary>
        void OnBupSelectionAnswerChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.BupSelectionAnswer = Settings.BupSelectionAnswer;
                Save();
            }
        }

        /// <summary>
        /// Set whether use a simulated device
        /// </summary>
        void OnIsSimulatedDeviceChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.IsSimulatedDevice = Settings.IsSimulatedDevice;
                Save();
            }
        }

        /// <summary>
        /// Set the simulated device interactive port
        /// </summary>
        void OnInteractivePortChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.SimulatedInteractivePort = Settings.InteractivePort;
                Save();
            }
        }

        /// <summary>
        /// Set the simulated device friendly name
        /// </summary>
        void OnModemFriendlyNameChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.SimulatedModemDescription = Settings.ModemFriendlyName;
                Save();
            }
        }

        /// <summary>
        /// Set whether use transparent windows
        /// </summary>
        void OnAllowsWindowsTransparencyChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.UseTransparentWindows = Settings.AllowsWindowsTransparency;
                Save();
            }
        }

        /// <summary>
        /// Set automatic save drafts
        /// </summary>
        void OnAutoSaveDraftsChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AutoSaveDrafts = Settings.AutoSaveDrafts;
                Save();
            }
        }

        /// <summary>
        /// Set whether use the sms conversation mode
        /// </summary>
        void OnUseSmsChatViewChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.UseSmsChatView = Settings.UseSmsChatView;
                Save();
            }
        }

        /// <summary>
        /// Set whether use NDIS driver to establish connection
        /// </summary>
        void OnAllowNdisChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AllowNdis = Settings.AllowNdis;
                Save();
            }
        }

        /// <summary>
        /// Enable or disable start with Windows
        /// </summary>
        void OnRunAtWindowsStartChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                // No Save call: the helper stores the choice itself, and nothing is copied into
                // ClientSettings.
                RunAtWindowsStartSettingsHelper.SetRunAtWindowsStart(Settings.RunAtWindowsStart);
            }
        }

        /// <summary>
        /// Starts hidden the user interface or not when Windows starts
        /// </summary>
        void OnSilentRunAtWindowsStartChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.SilentRunAtWindowsStart = Settings.SilentRunAtWindowsStart;
                Save();
            }
        }

        /// <summary>
        /// Sets the user sms center number
        /// </summary>
        void OnSmsCenterNumberChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                // Like run-at-start, the number is handed to its own helper and is not queued for
                // SaveSettings.
                SmsCenterNumberSettingsHelper.SetSmsCenterNumber(Settings.SmsCenterNumber);
            }
        }

        /// <summary>
        /// The view mode changed
        /// </summary>
        void Settings_WindowModeChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.LatestView = Settings.WindowMode;
                Save();
            }
        }

        /// <summary>
        /// The language changed
        /// </summary>
        void Settings_CultureInfoNameChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                // A null culture clears the stored name, so the next ReadCultureInfo finds it
                // empty and falls back to the invariant culture.
                if (Settings.CultureInfo == null)
                {
                    ClientSettingsHelper.CultureInfoName = null;
                }
                else
                {
                    ClientSettingsHelper.CultureInfoName = Settings.CultureInfo.Name;
                }
                Save();
            }
        }

        /// <summary>
        /// Set whether abroad consumption will be displayed
        /// </summary>
        void Settings_ViewAbroadConsumptionChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ViewAbroadConsumption = Settings.ViewAbroadConsumption;
                Save();
            }
        }

        /// <summary>
        /// Set whether notify consumption when connected
        /// </summary>
        void Settings_NotifyConsumptionWhenConnectedChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.NotifyConsumptionWhenConnected = Settings.NotifyConsumptionWhenConnected;
                Save();
            }
        }

        /// <summary>
        /// Set whether UCS-2 phonebook encoding is allowed
        /// </summary>
        void Settings_AllowPhonebookUcs2Changed(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.AllowPhonebookUcs2 = Settings.AllowPhonebookUcs2;
                Save();
            }
        }

        /// <summary>
        /// Sets rendering quality
        /// </summary>
        void Settings_UseSoftwareOnlyRenderModeChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.UseSoftwareOnlyRenderMode = Settings.UseSoftwareOnlyRenderMode;
                Save();
            }
        }

        /// <summary>
        /// Sets whether use layout rounding or not
        /// </summary>
        void Settings_UseLayoutRoundingChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.UseLayoutRounding = Settings.UseLayoutRounding;
                Save();
            }
        }

        /// <summary>
        /// Sets whether use text formatting rounding or not
        /// </summary>
        void Settings_ImproveTextFormattingModeChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ImproveTextFormattingMode = Settings.ImproveTextFormattingMode;
                Save();
            }
        }

        /// <summary>
        /// Sets the displayed connections
        /// </summary>
        void Settings_DisplayedConnectionsChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.DisplayedConnections = Settings.DisplayedConnections;
                Save();
            }
        }

        /// <summary>
        /// Sets the order of mobile and wifi connections
        /// </summary>
        void Settings_ConnectionsPrioritiesChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ConnectionsPriorities = Settings.ConnectionsPriorities;
                Save();
            }
        }

        /// <summary>
        /// Sets whether use combo box control to select wifi networks
        /// </summary>
        void Settings_UseComboBoxForWifiNetworksChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.UseComboBoxForWifiNetworks = Settings.UseComboBoxForWifiNetworks;
                Save();
            }
        }

        /// <summary>
        /// Sets the theme colors
        /// </summary>
        void Settings_ThemeColorsChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ThemeColors = Settings.ThemeColors;
                Save();
            }
        }

        /// <summary>
        /// Sets the theme template
        /// </summary>
        void Settings_ThemeTemplatesChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ThemeTemplates = Settings.ThemeTemplates;
                Save();
            }
        }

        /// <summary>
        /// Sets the theme icons
        /// </summary>
        void Settings_ThemeIconsChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ThemeIcons = Settings.ThemeIcons;
                Save();
            }
        }

        /// <summary>
        /// Sets the theme rendering size
        /// </summary>
        void Settings_ThemeRenderingSizeChanged(object sender, EventArgs e)
        {
            if (!IsLoadingSettings)
            {
                ClientSettingsHelper.ThemeRenderingSize = Settings.ThemeRenderingSize;
                Save();
            }
        }

        /// <summary>
        /// Prepares saving user setting
        /// </summary>
        void Save()
        {
            // Instead of saving inside the change handler, SaveSettings is handed to
            // TaskManager.ExecuteLatest together with this instance and the
            // SettingsSaveQuickRefresh value, so every handler goes through this one path to disk.
            TaskManager.ExecuteLatest(GlobalSettings.Default.SettingsSaveQuickRefresh, this, SaveSettings);
        }

        /// <summary>
        /// Coerces a value of type <seealso cref="MobileAccessTechnologyChoice">mobile access technology choice</seealso>
        /// </summary>
        MobileAccessTechnologyChoice CoerceValue(MobileAccessTechnologyChoice value)
        {
            // Example: if the stored choice is not in the allowed list, the result is
            // (MobileAccessTechnologyChoice)0, whatever the stored value was; an allowed choice is
            // returned as it is.
            if (Settings.AllowedAccessTechnologiesChoices.Contains(value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Coerces a value of type <seealso cref="CultureInfo">culture info</seealso>
        /// </summary>
        CultureInfo CoerceValue(CultureInfo value)
        {
            // CultureInfo has no == overload, so this is a reference comparison that matches the
            // instance ReadCultureInfo returns on fallback. Null and that instance skip
            // Root.UICultureHelper, and any other culture is replaced by what it returns.
            if (value == null || value == CultureInfo.InvariantCulture)
            {
                return value;
            }
            return Root.UICultureHelper.CoerceValue(value);
        }

        /// <summary>
        /// Coerces a value of type <seealso cref="string">string</seealso> representing
        /// the name of an instance of <seealso cref="ThemeInfo">theme</seealso>
        /// </summary>
        string CoerceValue(string name, ThemesHelper themesHelper)
        {
            // The theme helper decides the fallback; this method only turns the returned ThemeInfo
            // into its name and maps a missing theme to a null name.
            ThemeInfo themeInfo = themesHelper.GetThemeOrDefault(name);
            if (themeInfo == null)
            {
                return null;
            }
            return themeInfo.Name;
        }

        /// <summary>
        /// Handles the admin settings changing event
        /// </summary>
        void Default_AdminSettingsChanging(object sender, Core.EventArguments.ActionStatusElementEventArgs<SettingsChangesAction> e)
        {
            // No owner window is passed, so a dialog opened from this path gets a null owner; the
            // verdict goes back to the raiser through e.Result.
            e.Result = CanChangeSettings(e.Element, null);
        }

        /// <summary>
        /// Determines if a setting can be changed
        /// </summary>
        public ActionStatus CanChangeSettings(SettingsChangesAction action, Core.Interfaces.IWindow ownerWindow)
        {
            switch (action)
            {
                // Disabled means no guard, so the change is accepted without asking.
                case SettingsChangesAction.Disabled:
                    return ActionStatus.Successful;
                case SettingsChangesAction.Confirmed:
                    return ConfirmSettingsChanges(ownerWindow);
                case SettingsChangesAction.Challenged:
                    return ChallengeSettingsChanges(ownerWindow);
                // Any other value is refused.
                default:
                    return ActionStatus.Failed;
            }
        }

        /// <summary>
        /// Asks for a password in order to be able to change a setting
        /// </summary>
        ActionStatus ChallengeSettingsChanges(Core.Interfaces.IWindow ownerWindow)
        {
            // The dialog's PreferredOwner is the given window, which is null when this runs from
            // the admin-changing event.
            var dialog = Factory.Instance.WindowsFactory.CreatePasswordWindow();
            dialog.PreferredOwner = ownerWindow;
            // Dismissing the dialog reports Cancelled, which is kept apart from Failed for a wrong
            // password.
            if (!dialog.ShowModal())
            {
                return ActionStatus.Cancelled;
            }
            string token = CalculateToken(dialog.Password);
            // The comparison is ordinal but ignores case, so the stored token matches whether its
            // letters were written in upper or lower case.
            if (!String.Equals(token, LockedSettingsHelper.Password, StringComparison.OrdinalIgnoreCase))
            {
                return ActionStatus.Failed;
            }
            return ActionStatus.Successful;
        }

        /// <summary>
        /// Compute the settings safety token to store on disk.
        /// </summary>
        private string CalculateToken(string password)
        {
            // Token = SHA1(SHA1(password) + Salt): the password's hash, with the stored salt
            // appended as text, is hashed again. LockedSettings.Password must hold a value
            // produced by these same steps for the check to pass.
            string source = HashHelper.GetSHA1Hash(password);
            source += LockedSettingsHelper.Salt;
            return HashHelper.GetSHA1Hash(source);
        }

        /// <summary>
        /// Asks for user confirmation for each setting update
        /// </summary>
        ActionStatus ConfirmSettingsChanges(Core.Interfaces.IWindow ownerWindow)
        {
            // A declined question reports Failed, not Cancelled, unlike a dismissed password
            // dialog; NotificationHandler must be set before this runs.
            if (!NotificationHandler.Ask(ownerWindow, WindowIdentifiers.AdminSettingsChanges, GlobalResources.AdminSettingsAskForChanges))
            {
                return ActionStatus.Failed;
            }
            return ActionStatus.Successful;
        }
    }
}
