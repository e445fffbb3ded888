/*
 * Connection statistics for 3G and Wi-Fi drawn from settable RAS, routing and Wi-Fi services, with
 * the latest and latest big values for each link, an Initialize method and a StatsRestarted event.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IConnectionStatsService : IService
    {
        IRasService RasService { get; set; }

        IRoutingHelper RoutingHelper { get; set; }

        IWifiService WifiService { get; set; }

        ConnectionStats Latest3GStats { get; }

        ConnectionStats LatestWifiStats { get; }

        ConnectionStats LatestBig3GStats { get; }

        ConnectionStats LatestBigWifiStats { get; }

        void Initialize();

        event EventHandler StatsRestarted;
    }
}
