/*
 * Service initialised with a Wifi helper, recording whether Wifi is ready and whether it needs a
 * patch.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IPrerequistesService : IService
    {
        void Initialize();

        IWifiHelper WifiHelper { get; set; }
        
        bool IsWifiReady { get; set; }
        
        bool WifiNeedsPatch { get; set; }
    }
}
