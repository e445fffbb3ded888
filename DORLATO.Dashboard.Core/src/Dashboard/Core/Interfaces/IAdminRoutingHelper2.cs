/*
 * Extends main-route and adapter admin operations with route listing, create, update and delete, a
 * queued route-change listener raising RoutesChanges, and per-index main routes for IPv4 and IPv6.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdminRoutingHelper2 : IMainRoutesHelper, IAdminAdaptersHelper
    {
        List<RouteInfo> GetRoutes();

        bool DeleteRoute(RouteInfo route);
        bool CreateRoute(RouteInfo route);
        bool UpdateRoute(RouteInfo route);

        void QueueListenRouteChanges();

        event EventHandler RoutesChanges;
        
        void SetMainRoutesV4(int index, RouteInfo route);

        void SetMainRoutesV6(int index, RouteInfo route);
    }
}
