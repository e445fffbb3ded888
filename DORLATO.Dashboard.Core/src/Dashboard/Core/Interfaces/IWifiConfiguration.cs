/*
 * Lists the corporate Wifi profiles an operator configuration provides.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IWifiConfiguration
    {
        WifiProfile[] CorporateProfiles { get; }
    }
}
