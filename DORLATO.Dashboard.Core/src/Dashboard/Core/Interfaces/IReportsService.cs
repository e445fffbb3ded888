/*
 * Extends IRefreshService with an Initialize call and settable dongle and Wifi services.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IReportsService : IRefreshService
    {
        IDongleService DongleService { get; set; }
        IWifiService WifiService { get; set; }

        void Initialize();
    }
}
