using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Service.Helper;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// The administrator operations of a process that runs without administrator rights: each
    /// goes to the admin Windows service through its WCF client (AdminServiceWcfClient).
    /// </summary>
    internal class ProxyAdminHelpersFactory : IAdminHelpersFactory
    {
        public virtual IAdminRoutingHelper CreateAdminRoutingHelper()
        {
            return new AdminServiceWcfClient();
        }

        /// <summary>
        /// The full route table has no WCF operation: it is read and written in this process.
        /// </summary>
        public virtual IAdminRoutingHelper2 CreateAdminRoutingHelper2()
        {
            return new NetworkRouteService();
        }

        public virtual IMainRoutesHelper CreateAdminMainRoutesHelper()
        {
            return new AdminServiceWcfClient();
        }

        public virtual IAdminAdaptersHelper CreateAdminAdaptersHelper()
        {
            return new AdminServiceWcfClient();
        }

        public virtual IAdminProcessHelper CreateAdminProcessHelper()
        {
            return new AdminServiceWcfClient();
        }

        public virtual IFilesHelper CreateAdminFilesHelper()
        {
            return new AdminServiceWcfClient();
        }

        public virtual IAdminDevicesHelper CreateAdminDevicesHelper()
        {
            return new AdminServiceWcfClient();
        }
    }
}
