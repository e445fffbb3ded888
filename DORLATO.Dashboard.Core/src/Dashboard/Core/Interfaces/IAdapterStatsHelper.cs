using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Service that returns ConnectionStats for its settable Adapter, with a settable RoutingHelper
    /// alongside.
    /// </summary>
    public interface IAdapterStatsHelper : IService
    {
        Adapter Adapter { get; set; }
        IRoutingHelper RoutingHelper { get; set; }

        ConnectionStats GetStats();
    }
}
