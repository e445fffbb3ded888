/*
 * Applies connectivity settings from a UserSettings object to the dongle services:
 * abroad-connection permission, access technology, NDIS support and connection priorities. Abroad
 * validation and access-technology updates run as background tasks. While IsLoadingSettings is
 * true, the abroad question is skipped and the access-technology popup is suppressed. A new access
 * technology is written to the SIM context first, and both the context and the setting are
 * restored if the device update fails.
 */
using SimContext = DORLATO.Dashboard.Core.BusinessEntities.SimContext;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using System.Collections.Generic;

namespace DORLATO.Dashboard.Client.Helpers.Configuration
{
    internal class ConnectivityHelper : BaseConfigurationChangesActionHelper
    {
        #region Methods

        public void ValidateAbroadConnections()
        {
            // While settings load, no question is asked, so a stored true value is kept as it is.
            if (IsLoadingSettings)
            {
                return;
            }

            if (Settings.AllowsAbroadConnections)
            {
                // Only enabling is confirmed. If the user refuses, the background task sets the
                // setting back to false.
                TaskManager.ExecuteBackground(ValidateAbroadConnectionsPermission);
            }
        }

        public void UpdateAccessTechnology()
        {
            // The flag is captured now because IsLoadingSettings may have a different value when
            // the background task runs.
            bool showNotification = !IsLoadingSettings;

            if (Services != null)
            {
                TaskManager.ExecuteBackground(() =>
                    {
                        // Settings.AccessTechnology is read inside the task, when it runs, not
                        // when it is queued.
                        UpdateAccessTechnology(Settings.AccessTechnology, showNotification);
                    });
            }
        }

        public void UpdateNdisSupport()
        {
            SetAllowNdisChanged(this.Settings.AllowNdis);
        }

        public void SetConnectionsPriorities(IList<MainConnectionType> connectionsPriorities)
        {
            Services.DongleService.RoutingHelper.ConnectionsPriorities = connectionsPriorities;
        }

        private void ValidateAbroadConnectionsPermission()
        {
            object message = Root.NotificationHandler.FormatText(GlobalResources.ConfirmAbroadActivation);
            if (!Root.NotificationHandler.Ask(null, WindowIdentifiers.DefaultAsk, message))
            {
                this.Settings.AllowsAbroadConnections = false;
            }
        }

        private void UpdateAccessTechnology(MobileAccessTechnologyChoice value, bool showNotification)
        {
            ISimService simService = Services.DongleService.SimService;
            SimContext simContext = simService.SimHelper.SimContext;

            MobileAccessTechnologyChoice former = simContext.AccessTechnologyToUse;

            // When the choice is unchanged, nothing is sent to the device, and no popup or network
            // refresh follows.
            if (former == value)
            {
                return;
            }

            simContext.AccessTechnologyToUse = value;

            try
            {
                simService.SimHelper.UpdateAccessTechnology();

                if (showNotification)
                {
                    Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.AccessTechnologyChanged);
                }
            }
            catch
            {
                // Both the SIM context and the setting return to the former value before the
                // exception is rethrown, so they agree again.
                simContext.AccessTechnologyToUse = former;
                this.Settings.AccessTechnology = former;
                throw;
            }

            // Actualisation des informations réseau
            simService.MobileNetworkInfoService.Refresh();
        }

        private void SetAllowNdisChanged(bool? value)
        {
            if (Services != null)
            {
                // The nullable value, null included, is passed on unchanged.
                Services.DongleService.AllowNdis = value;
            }
        }
        #endregion
    }
}
