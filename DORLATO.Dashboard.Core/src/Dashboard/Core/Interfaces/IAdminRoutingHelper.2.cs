/*
 * Administrative routing changes: updating an interface's gateway, blocked state and optional
 * (nullable) metrics, and adding or removing a route to an address through an adapter.
 */
using System.Net;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IAdminRoutingHelper
    {
        bool UpdateInterface(int interfaceIndex, int gateway, bool isBlocked, int? interfaceMetric, int? defaultRouteMetric);

        bool SetAdapterRoute(IPAddress ip, Adapter adapter);

        bool RemoveAdapterRoute(IPAddress ip, Adapter adapter);
    }
}
