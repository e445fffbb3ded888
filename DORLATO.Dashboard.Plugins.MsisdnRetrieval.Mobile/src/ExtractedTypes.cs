/*
 * Defines a plugin that builds one MsisdnRetrievalService and exposes it as its Extension. On
 * Initialize, the plugin hands that service the dongle, VPN, MSISDN and operator-configuration
 * services, then starts it listening. On each DoWork pass, the service checks that the current
 * operator configuration has a mobile web-service URL and that retrieval is due, and only then
 * retrieves the MSISDN. The entity classes map the service_id and msisdn XML elements.
 */
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.MsisdnRetrieval.Mobile;

namespace DORLATO
{
    internal sealed partial class MsisdnRetrievalService : RefreshService, IMsisdnRetrievalClient, IRefreshService, IService
    {
        /// <summary>
        /// These four service references stay null until the plugin's Initialize passes them in
        /// through the setters.
        /// </summary>
        private IDongleService dongleService;
        private IVpnService vpnService;
        private IMsisdnService msisdnService;
        private IOperatorConfigurationService operatorConfigurationService;
        private IWebHelper webHelper;
        private object syncRoot;

        public MsisdnRetrievalService()
        {
            // The lock object, task manager and web helper are created here, so they exist before
            // Initialize and before any DoWork pass.
            SetSyncRoot(new object());
            TaskManager = Factory.Instance.Helpers.CreateTaskManager();
            SetWebHelper(Factory.Instance.Helpers.CreateWebHelper());
        }

        public override string FriendlyName
        {
            get
            {
                return StringTable.aj(2056086);
            }
        }

        /// <summary>
        /// Two gates run in order: without a configured URL the pass only traces and returns, so
        /// IsRetrievalDue is not consulted.
        /// </summary>
        protected override void DoWork()
        {
            if (!SupportsRetrieval())
            {
                // This trace is written under the MsisdnRetrieval BooleanSwitch.
                TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MsisdnRetrieval, StringTable.aj(2056115));
                return;
            }
            // Retrieval runs only when IsRetrievalDue() holds, even with a configured service address; RetrieveMsisdn() is
            // never reached otherwise.
            if (IsRetrievalDue())
            {
                RetrieveMsisdn();
            }
        }

        public bool SupportsRetrieval()
        {
            // A null Current short-circuits to false before MsisdnRetrievalConfiguration is read.
            // A null or empty MobileWebServiceUrl also gives false.
            return GetOperatorConfigurationService().Current != null
                && !string.IsNullOrEmpty(GetOperatorConfigurationService().Current.MsisdnRetrievalConfiguration.MobileWebServiceUrl);
        }
    }
}
namespace DORLATO.Dashboard.Plugins.MsisdnRetrieval.Mobile
{
    public static class DiagnosticSwitches
    {
        /// <summary>
        /// This switch has an empty description and gates the verbose trace in DoWork.
        /// </summary>
        public static readonly System.Diagnostics.BooleanSwitch MsisdnRetrieval = new System.Diagnostics.BooleanSwitch(StringTable.aj(2056072), string.Empty);
    }
}
namespace DORLATO.Dashboard.Plugins.MsisdnRetrieval.Mobile.Entities
{
    public class MsisdnArguments
    {
        /// <summary>
        /// XmlSerializer reads and writes this property as the service_id element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("service_id")]
        public string ServiceId { get; set; }
    }

    public class MsisdnResult
    {
        /// <summary>
        /// XmlSerializer reads and writes this property as the msisdn element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("msisdn")]
        public string Msisdn { get; set; }
    }
}
namespace DORLATO.Dashboard.Plugins.MsisdnRetrieval.Mobile
{
    public class MobileMsisdnRetrievalPlugin : DORLATO.Dashboard.Core.Library.Plugin
    {
        private MsisdnRetrievalService retrievalService;

        public MobileMsisdnRetrievalPlugin()
        {
            GroupName = DORLATO.Dashboard.Settings.ApplicationScope.PluginsGroups.Default.MsisdnRetrieval;
            // The service stored here and the one assigned to Extension are the same instance, so
            // Initialize configures the extension itself.
            SetRetrievalService(new MsisdnRetrievalService());
            Extension = GetRetrievalService();
        }

        public override string FriendlyName
        {
            get
            {
                return StringTable.aj(2056057);
            }
        }

        internal MsisdnRetrievalService GetRetrievalService()
        {
            return retrievalService;
        }

        private void SetRetrievalService(MsisdnRetrievalService service)
        {
            retrievalService = service;
        }

        protected override bool IsEnabled
        {
            get
            {
                // Enablement comes from client settings, not from the operator configuration.
                return Properties.ClientSettings.Default.IsEnabled;
            }
        }

        public override void Initialize()
        {
            GetRetrievalService().SetDongleService(PluginHelper.Services.DongleService);
            GetRetrievalService().SetVpnService(PluginHelper.Services.VpnService);
            // The MSISDN service is reached through the dongle's SimService, so both must be
            // non-null when Initialize runs.
            GetRetrievalService().SetMsisdnService(PluginHelper.Services.DongleService.SimService.MsisdnService);
            GetRetrievalService().SetOperatorConfigurationService(PluginHelper.Services.OperatorConfigurationService);
            // Runs only after all four services are handed over through the setters.
            GetRetrievalService().StartListening();
        }

        /// <summary>
        /// The start, suspend and stop hooks add no behaviour here.
        /// </summary>
        protected override void OnPluginStarted()
        {
        }

        protected override void OnPluginSuspended()
        {
        }

        protected override void OnPluginStopped()
        {
        }
    }
}
