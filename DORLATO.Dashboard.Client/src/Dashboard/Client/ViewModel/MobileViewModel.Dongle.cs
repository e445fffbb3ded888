using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.ViewModel
{
    internal partial class MobileViewModel
    {
        /// <summary>
        /// A dongle that reaches the network over Wi-Fi (a router such as the WebTrotter): its
        /// first network card is a Wi-Fi device.
        /// </summary>
        private static bool IsWifiDongle(CompositeDevice dongle)
        {
            return dongle.FirstNetworkCard is WifiDeviceInfo;
        }
    }
}
