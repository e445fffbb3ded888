namespace DORLATO.Dashboard.Client.ViewModel
{
    internal partial class VpnViewModel
    {
        /// <summary>
        /// Connects the current VPN profile in the background.
        /// </summary>
        internal void ConnectCurrentAsync()
        {
            TaskManager.ExecuteBackground(VpnService.ConnectCurrent);
        }
    }
}
