using DORLATO.Dashboard.Resources;
using System;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// represent a Wifi Device informations
    /// </summary>
    public class WifiDeviceInfo : DeviceInfo
    {

        /// <summary>
        /// Network informations
        /// </summary>
        public WifiInfo Network
        {
            get;
            set;
        }

        public WifiDeviceInfo()
        {
            // Wifi devices are typed as network cards.
            Type = DeviceType.NetworkCard;
        }

        /// <summary>
        /// Check if device is ready for this Wifi connection
        /// </summary>
        public override bool IsReady()
        {
            // Network may be null, so it is checked before reading ConnectionState; any state
            // other than Connected means not ready.
            return base.IsReady() && Network != null && Network.ConnectionState == DashBoard.Core.BusinessEntities.ConnectionState.Connected;
        }

    }
}
