/*
 * Contract for routing changes: reconfiguring an interface's gateway, blocking and metrics, or
 * adding and removing an adapter route for one address; each call returns its success as a bool.
 */
using System.Net;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdminRoutingHelper
    {
        /// <summary>
        /// Null metrics leave that metric unspecified.
        /// </summary>
        bool UpdateInterface(int interfaceIndex, int gateway, bool isBlocked, int? interfaceMetric, int? defaultRouteMetric);

        bool SetAdapterRoute(IPAddress ip, Adapter adapter);
        bool RemoveAdapterRoute(IPAddress ip, Adapter adapter);
    }
}
