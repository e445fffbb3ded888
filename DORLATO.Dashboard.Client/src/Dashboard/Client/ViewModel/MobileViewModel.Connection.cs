using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Resources.Library;

namespace DORLATO.Dashboard.Client.ViewModel
{
    internal partial class MobileViewModel
    {
        /// <summary>
        /// Connects the current dongle, retried as the settings say; the errors of all tries are
        /// reported together.
        /// </summary>
        private void Connect()
        {
            ExecuteDongleActionWithRetry(DongleService.ConnectAsync, ConnectivityActionType.Connect, Messages.RasConnectionErrorOccured);
        }

        /// <summary>
        /// Disconnects, once the user agreed to leave the auto-connect mode if it was on.
        /// </summary>
        private void Disconnect()
        {
            if (CanDisconnect())
            {
                DongleService.DisconnectSync();
            }
        }

        /// <summary>
        /// An automatic disconnection (VPN or Wi-Fi took over): no question, nothing done when
        /// the link is already down, and the switcher stops as after a manual disconnection.
        /// </summary>
        private void DisconnectManuallyIfConnected()
        {
            DongleService.DisconnectSyncIfConnected();
            ConnectionSwitcher.Stop();
        }
    }
}
