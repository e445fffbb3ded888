/*
 * Extends the adapter and service contracts with route control. It lets callers choose the NDIS,
 * RAS or Wifi adapter, refresh or change default routes with a settable connection-type priority
 * list, and add or remove per-IP routes through Wifi or mobile.
 */
using System.Collections.Generic;
using System.Net;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IRoutingHelper : IAdaptersHelper, IService
    {
        bool IsWifiReady { get; }
        bool UseAutomaticRoutes { get; set; }
        bool CanChangeRoutes { get; set; }
        IList<MainConnectionType> ConnectionsPriorities { get; set; }

        Adapter SetNdis(string ndisName);
        Adapter SetRas(string rasEntryName);
        Adapter SetWifi(WifiConnection connection);

        void RefreshRoutes();
        void ChangeDefaultRoutes();
        void MakeAllAutomatic();

        List<RouteInfo> GetRoutes();
        Adapter GetRouteAdapter(IPAddress ip);

        /// <summary>
        /// Each IsBestRoute check has Set and Remove calls for the same IPAddress, so callers can
        /// test a route before changing it.
        /// </summary>
        bool IsBestRouteUseWifi(IPAddress ip);
        void SetWifiRoute(IPAddress ip);
        void RemoveWifiRoute(IPAddress ip);

        bool IsBestRouteUseMobile(IPAddress ip);
        void SetMobileRoute(IPAddress ip);
        void RemoveMobileRoute(IPAddress ip);

        /// <summary>
        /// GetStats takes an Adapter, such as one returned by SetNdis, SetRas, SetWifi or
        /// GetRouteAdapter.
        /// </summary>
        ConnectionStats GetStats(Adapter adapter);
    }
}
