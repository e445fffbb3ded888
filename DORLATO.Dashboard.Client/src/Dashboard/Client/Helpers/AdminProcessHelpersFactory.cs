using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// The administrator operations of a process that runs with administrator rights: the
    /// routes, gateways and adapter blacklist are handled in the process itself
    /// (NetworkRouteService); the rest has no in-process implementation in the tree and still goes
    /// to the admin service.
    /// </summary>
    internal class AdminProcessHelpersFactory : ProxyAdminHelpersFactory
    {
        public override IMainRoutesHelper CreateAdminMainRoutesHelper()
        {
            return new NetworkRouteService();
        }

        public override IAdminAdaptersHelper CreateAdminAdaptersHelper()
        {
            return new NetworkRouteService();
        }
    }
}
