using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Service.Helper
{
    /// <summary>
    /// Makes the helpers of the single-instance check: a WCF client that reaches the running
    /// instance, and the first instance's own helper, which the client factory builds.
    /// </summary>
    public class SingleInstanceFactory : ISingleInstanceFactory
    {
        public ISingleInstanceHelper CreateFirstInstanceHelper()
        {
            return Factory.Instance.Client.CreateFirstInstanceHelper();
        }

        public ISingleInstanceHelper CreateSingleInstanceHelper()
        {
            return new SingleInstanceWcfClient();
        }
    }
}
