using System;
using System.ServiceModel;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.WcfHelper;

namespace DORLATO.Dashboard.Service.Helper
{
    /// <summary>
    /// A later instance's view of the first one. When no instance serves the endpoint, the calls
    /// give null or false at once: the session user is then unknown and nothing was shown or closed.
    /// </summary>
    public class SingleInstanceWcfClient : WcfClient<ISingleInstanceWcfService>, ISingleInstanceHelper
    {
        public SingleInstanceWcfClient()
        {
            // No running instance is the usual case at start-up, so a missing endpoint is not
            // retried; other communication failures are.
            this.MaxConnectionRetry = 0;
            this.MaxCommunicationRetry = Properties.Settings.Default.MaxConnectionRetry;
            this.RaiseCommunicationExceptions = false;

            this.Init(new ChannelFactory<ISingleInstanceWcfService>(SingleInstanceWcfService.Binding, new EndpointAddress(SingleInstanceWcfService.Address)));
        }

        public string GetSessionUserName()
        {
            return this.Execute<string>(null, () => this.Proxy.GetSessionUserName());
        }

        public bool ShowApp()
        {
            return this.Execute(false, () => this.Proxy.ShowApp());
        }

        public bool CloseApp()
        {
            return this.Execute(false, () => this.Proxy.CloseApp());
        }

        /// <summary>
        /// Releases the channel to the first instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                this.Factory.Close();
            }
            catch (Exception)
            {
                this.Factory.Abort();
            }
        }

        protected override bool OnServiceDown()
        {
            return true;
        }
    }
}
