/*
 * Routes each user-setting change event to the part that applies it: the library services, one of
 * four child helpers, or a Root UI helper. The constructor creates the children, and
 * ListenForSettingsChanges hands them this instance's Settings before subscribing, so the same
 * settings object is read and written everywhere. ListenForSettingsChanges must follow the
 * assignment of Settings, and Initialize needs the services to exist. Handlers that call Services
 * directly check it for null first. Child helpers read IsLoadingSettings to skip confirmation
 * prompts and popups while stored values are being applied.
 */
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Settings.UserScope;
using System;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    internal class ConfigurationChangedActionsHelper : BaseConfigurationChangesActionHelper
    {
        #region Properties

        /// <summary>
        /// Assigned only in the constructor; after Initialize it also reacts to proposed APNs and
        /// connection errors, besides the name changes routed from here.
        /// </summary>
        public AccessPointNameHelper ApnHelper
        {
            get;
            private set;
        }

        public SimulatedDeviceHelper SimulatedDeviceHelper
        {
            get;
            private set;
        }

        public ConnectivityHelper ConnectivityHelper
        {
            get;
            private set;
        }

        /// <summary>
        /// Serves two roles here: Initialize subscribes it to service events, and the phonebook
        /// UCS2 setting is forwarded to it.
        /// </summary>
        public SmsCenterNumberHelper SmsCenterNumberHelper
        {
            get;
            private set;
        }

        /// <summary>
        /// The setter passes the flag to every child helper, so they all skip their prompts
        /// together during a load.
        /// </summary>
        public override bool IsLoadingSettings
        {
            get
            {
                return base.IsLoadingSettings;
            }
            set
            {
                // The base value is stored first, so the getter already reports the new flag while
                // the children are being updated.
                base.IsLoadingSettings = value;
                ApnHelper.IsLoadingSettings = value;
                SimulatedDeviceHelper.IsLoadingSettings = value;
                ConnectivityHelper.IsLoadingSettings = value;
                SmsCenterNumberHelper.IsLoadingSettings = value;
            }
        }
        #endregion

        /// <summary>
        /// The children are created here so the IsLoadingSettings override can rely on them being
        /// non-null.
        /// </summary>
        public ConfigurationChangedActionsHelper()
        {
            ApnHelper = new AccessPointNameHelper();
            SimulatedDeviceHelper = new SimulatedDeviceHelper();
            ConnectivityHelper = new ConnectivityHelper();
            SmsCenterNumberHelper = new SmsCenterNumberHelper();
        }

        #region Methods

        /// <summary>
        /// Must be called after Settings is assigned, since every child is given this same
        /// instance. The handlers are attached each time this is called.
        /// </summary>
        public void ListenForSettingsChanges()
        {
            ApnHelper.Settings = Settings;
            SimulatedDeviceHelper.Settings = Settings;
            ConnectivityHelper.Settings = Settings;
            SmsCenterNumberHelper.Settings = Settings;

            // Because these use +=, a second call to this method makes every handler run twice for
            // each change.
            Settings.ConnectionSwitcherModeChanged += OnConnectionSwitcherModeChanged;
            Settings.AccessPointNameChanged += OnAccessPointNameChanged;
            Settings.SendReportsChanged += OnSendReportsChanged;
            Settings.AutoUpdateChanged += OnAutoUpdateChanged;
            Settings.AllowsAbroadConnectionsChanged += OnAllowsAbroadConnectionsChanged;
            Settings.AccessTechnologyChanged += OnAccessTechnologyChanged;
            Settings.IsSimulatedDeviceChanged += OnIsSimulatedDeviceChanged;
            Settings.InteractivePortChanged += OnInteractivePortChanged;
            Settings.ModemFriendlyNameChanged += OnModemFriendlyNameChanged;
            Settings.AllowNdisChanged += OnAllowNdisChanged;
            Settings.CultureInfoChanged += Settings_CultureInfoChanged;
            Settings.AllowPhonebookUcs2Changed += Settings_AllowPhonebookUcs2Changed;
            Settings.ConnectionsPrioritiesChanged += Settings_ConnectionsPrioritiesChanged;

            // Each theme setting is passed to its own Root helper, which selects the theme from
            // the stored value.
            Settings.ThemeColorsChanged += Settings_ThemeColorsChanged;
            Settings.ThemeTemplatesChanged += Settings_ThemeTemplatesChanged;
            Settings.ThemeIconsChanged += Settings_ThemeIconsChanged;
            Settings.ThemeRenderingSizeChanged += Settings_ThemeRenderingSizeChanged;
        }

        /// <summary>
        /// Subscribes the APN and SMS-centre helpers to service events, so Services must already be
        /// available.
        /// </summary>
        public void Initialize()
        {
            ApnHelper.Initialize();
            SmsCenterNumberHelper.Initialize();
        }

        #region Event handlers

        private void OnConnectionSwitcherModeChanged(object sender, EventArgs e)
        {
            // Changes made while library services are unavailable are not pushed to them here.
            if (Services != null)
            {
                // The service gets the mode value exactly as stored in the settings, with no
                // conversion.
                Services.ConnectionSwitcher.Mode = Settings.ConnectionSwitcherMode;
            }
        }

        private void OnAccessPointNameChanged(object sender, EventArgs e)
        {
            // A null backup means a manual change leaves nothing to roll back to.
            ApnHelper.SetAccessPointName(Settings.AccessPointName, null);
        }

        private void OnSendReportsChanged(object sender, EventArgs e)
        {
            if (Services != null)
            {
                // Start or Stop is chosen from the current value rather than toggled, so a
                // repeated event still leaves the reports service matching the setting.
                if (Settings.SendReports)
                {
                    Services.ReportsService.Start();
                }
                else
                {
                    Services.ReportsService.Stop();
                }
            }
        }

        private void OnAutoUpdateChanged(object sender, EventArgs e)
        {
            if (Services != null)
            {
                // The updater's flag is overwritten with the setting on every change event.
                Services.ApplicationUpdaterService.AutoUpdate = Settings.AutoUpdate;
            }
        }

        private void OnAllowsAbroadConnectionsChanged(object sender, EventArgs e)
        {
            // ConnectivityHelper asks for confirmation only when the option is switched on and
            // settings are not loading; a refusal sets it back to false.
            ConnectivityHelper.ValidateAbroadConnections();
        }

        private void OnAccessTechnologyChanged(object sender, EventArgs e)
        {
            // The device update runs as a background task; a failure there restores both the SIM
            // context and this setting to the former technology.
            ConnectivityHelper.UpdateAccessTechnology();
        }

        private void OnAllowNdisChanged(object sender, EventArgs e)
        {
            // The nullable AllowNdis value is passed on unchanged, so null reaches the dongle
            // service as null.
            ConnectivityHelper.UpdateNdisSupport();
        }

        private void Settings_ConnectionsPrioritiesChanged(object sender, EventArgs e)
        {
            // The list from the settings is given to the routing helper as is.
            ConnectivityHelper.SetConnectionsPriorities(Settings.ConnectionsPriorities);
        }

        /// <summary>
        /// The simulated-device flag, interactive port and modem name all lead to the same refresh.
        /// </summary>
        private void OnIsSimulatedDeviceChanged(object sender, EventArgs e)
        {
            this.SimulatedDeviceHelper.Refresh();
        }

        private void OnInteractivePortChanged(object sender, EventArgs e)
        {
            this.SimulatedDeviceHelper.Refresh();
        }

        private void OnModemFriendlyNameChanged(object sender, EventArgs e)
        {
            this.SimulatedDeviceHelper.Refresh();
        }

        private void Settings_CultureInfoChanged(object sender, EventArgs e)
        {
            // Setting the culture helper's property applies the chosen culture to the user
            // interface.
            Root.UICultureHelper.CurrentCultureInfo = Settings.CultureInfo;
        }

        private void Settings_ThemeColorsChanged(object sender, EventArgs e)
        {
            Root.ColorsHelper.SelectTheme(Settings.ThemeColors);
        }

        private void Settings_ThemeTemplatesChanged(object sender, EventArgs e)
        {
            Root.ThemesHelper.SelectTheme(Settings.ThemeTemplates);
        }

        private void Settings_ThemeIconsChanged(object sender, EventArgs e)
        {
            Root.IconsHelper.SelectTheme(Settings.ThemeIcons);
        }

        private void Settings_ThemeRenderingSizeChanged(object sender, EventArgs e)
        {
            Root.RenderingSizeHelper.SelectTheme(Settings.ThemeRenderingSize);
        }

        private void Settings_AllowPhonebookUcs2Changed(object sender, EventArgs e)
        {
            // The current value of the flag is passed, so the encodings are rebuilt from the
            // setting each time it changes.
            SmsCenterNumberHelper.InitializePhonebookEncodings(Settings.AllowPhonebookUcs2);
        }

        #endregion

        #endregion
    }
}
