/*
 * Groups four service references (main connection, operator configuration, Wi-Fi and dongle) as
 * plain settable properties.
 */
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class DashboardPopupView
    {
        public IMainConnectionService MainConnectionService { get; set; }
        public IOperatorConfigurationService OperartorService { get; set; }
        public IWifiService WifiService { get; set; }
        public IDongleService DongleService { get; set; }        
    }
}
