using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Service.Helper
{
    /// <summary>
    /// Serves the first instance's helper to later instances. One object serves every call, so
    /// the host is built around this instance.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SingleInstanceWcfService : ISingleInstanceWcfService
    {
        /// <summary>
        /// Machine-wide, like the admin service's endpoints, so that an instance of another session
        /// is found too.
        /// </summary>
        internal static readonly Uri Address = new Uri("net.pipe://127.0.0.1/DashboardSingleInstance");

        internal static readonly Binding Binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);

        /// <summary>
        /// The first instance's helper, which the calls are passed to.
        /// </summary>
        public ISingleInstanceHelper SingleInstanceHelper { get; set; }

        /// <summary>
        /// Builds the host for this object; the caller opens and closes it.
        /// </summary>
        public ServiceHost CreateHost()
        {
            var host = new ServiceHost(this);
            host.AddServiceEndpoint(typeof(ISingleInstanceWcfService), Binding, Address);
            return host;
        }

        public string GetSessionUserName()
        {
            return SingleInstanceHelper.GetSessionUserName();
        }

        public bool ShowApp()
        {
            return SingleInstanceHelper.ShowApp();
        }

        public bool CloseApp()
        {
            return SingleInstanceHelper.CloseApp();
        }
    }
}
