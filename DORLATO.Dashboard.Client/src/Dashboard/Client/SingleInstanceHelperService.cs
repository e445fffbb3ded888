namespace DORLATO.DashBoard.Client
{
    using System.ServiceModel;
    using DORLATO.DashBoard.Interop;
    using DORLATO.DashBoard.Service.Helper;
    using System;

    /// <summary>
    /// Client specific single instance helper.
    /// 
    /// Extends the service helper to add a WCF service use during activation of a new DashBoard instance.
    /// This serviceis a cross AppDomain/Process mechanism to better handle launching of a new instance from webpages
    /// </summary>
    internal class SingleInstanceHelperService : SingleInstanceHelper
    {
        public ServiceHost Host { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleInstanceHelperService" /> class.
        /// </summary>
        public SingleInstanceHelperService()
            : base()
        {
            // The WCF service keeps a reference back to this helper so that later launches
            // arriving over the channel reach this instance.
            SingleInstanceWcfService wcfService = new SingleInstanceWcfService()
            {
                SingleInstanceHelper = this
            };

            this.Host = wcfService.CreateHost();
            // The host is opened in the constructor, so a failure to open it throws from
            // construction.
            this.Host.Open();
        }

        /// <summary>
        /// Stop this instance.
        /// </summary>
        public override void Stop()
        {
            // close & release the Wcf service
            this.Host.Close();

            // The host is closed before the base stop so no activation request arrives during base
            // shutdown.
            base.Stop();
        }
    }
}
