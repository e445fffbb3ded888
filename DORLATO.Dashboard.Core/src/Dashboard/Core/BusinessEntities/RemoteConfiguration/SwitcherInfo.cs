/*
 * Switching parameters for each direction between 3G and Wi-Fi, plus the inherited Reliable flag.
 */
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    public class SwitcherInfo : BaseConfiguration
    {
        public SwitchParams Switch3GToWifi { get; set; }

        public SwitchParams SwitchWifiTo3G { get; set; } 
    }
}
