/*
 * Refreshable service initialised with the 3G connection and Wifi services it reports on.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IReportsService : IRefreshService
    {
        IConnection3GService Connection3GService { get; set; }

        IWifiService WifiService { get; set; }

        void Initialize();
    }
}
