/*
 * Runs the single-instance helper with a WCF host. The constructor wires a service back to this
 * helper and opens its host, and Stop closes that host before the base helper stops.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Service.Helper;

namespace DORLATO.Dashboard.Client.Helpers
{
    internal class SingleInstanceHelperService : SingleInstanceHelper
    {
        public ServiceHost Host { get; set; }

        public SingleInstanceHelperService()
            :base()
        {
            var wcf = new SingleInstanceWcfService { SingleInstanceHelper = this };
            // The service already points at this helper, so calls it receives once the host opens
            // below reach this instance.
            Host = wcf.CreateHost();
            Host.Open();
        }

        public override void Stop()
        {
            Host.Close();
            base.Stop();
        }
    }
}
