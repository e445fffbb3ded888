using System;
using System.Net;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop.XmlRpc;
using DORLATO.Dashboard.Plugins.MsisdnRetrieval.Mobile;
using DORLATO.Dashboard.Plugins.MsisdnRetrieval.Mobile.Entities;
using DORLATO.Dashboard.Plugins.MsisdnRetrieval.Mobile.Properties;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO
{
    /// <summary>
    /// Asks the operator's XML-RPC web service for the phone number of the line while the mobile
    /// connection is up (the service knows the line by the connection), and hands it to the
    /// MSISDN service. The first try comes a while after the connection; a failed try is made
    /// again later, up to the number of tries of the settings for each connection.
    /// </summary>
    internal sealed partial class MsisdnRetrievalService
    {
        private int triesLeft;

        internal void SetSyncRoot(object value) { syncRoot = value; }

        internal void SetWebHelper(IWebHelper value) { webHelper = value; }

        internal void SetDongleService(IDongleService value) { dongleService = value; }

        internal void SetVpnService(IVpnService value) { vpnService = value; }

        internal void SetMsisdnService(IMsisdnService value) { msisdnService = value; }

        internal void SetOperatorConfigurationService(IOperatorConfigurationService value) { operatorConfigurationService = value; }

        internal IOperatorConfigurationService GetOperatorConfigurationService() { return operatorConfigurationService; }

        /// <summary>
        /// Listens to the mobile connection and starts.
        /// </summary>
        internal void StartListening()
        {
            dongleService.ConnectionStateChanged += OnConnectionStateChanged;
            Start();
            if (dongleService.GetConnectionState() == ConnectionState.Connected)
            {
                OnConnectionStateChanged(this, new ElementEventArgs<ConnectionState>(ConnectionState.Connected));
            }
        }

        /// <summary>
        /// A try is due: tries are left, the mobile connection is up without a VPN over it, and the
        /// MSISDN service takes a number of this priority.
        /// </summary>
        internal bool IsRetrievalDue()
        {
            lock (syncRoot)
            {
                if (triesLeft <= 0)
                {
                    return false;
                }
            }

            IVpnClient vpn = vpnService == null ? null : vpnService.Current;
            return dongleService.GetConnectionState() == ConnectionState.Connected
                   && (vpn == null || vpn.State != ConnectionState.Connected)
                   && msisdnService.CanRetrievePhoneNumber()
                   && msisdnService.CanUpdatePhoneNumber(ClientSettings.Default.RetrievalPriority);
        }

        /// <summary>
        /// One try: the web service's method called with the service id of the operator
        /// configuration; the number it answers is handed to the MSISDN service.
        /// </summary>
        internal void RetrieveMsisdn()
        {
            lock (syncRoot)
            {
                triesLeft--;
            }

            var configuration = GetOperatorConfigurationService().Current.MsisdnRetrievalConfiguration;
            try
            {
                WebRequest request = webHelper.CreateWebRequest(new Uri(configuration.MobileWebServiceUrl));
                request.Method = ClientSettings.Default.HttpWebRequestMethod;
                request.ContentType = "text/xml";
                if (ClientSettings.Default.AutoProxyForbidden)
                {
                    request.Proxy = null;
                }

                MsisdnResult result = XmlRpcHelper.DoRpc<MsisdnResult>(request, configuration.MobileRequestMethodName, new MsisdnArguments { ServiceId = configuration.MobileServiceId });
                if (result != null && !string.IsNullOrEmpty(result.Msisdn))
                {
                    msisdnService.UpdatePhoneNumber(result.Msisdn, ClientSettings.Default.RetrievalPriority);
                    lock (syncRoot)
                    {
                        triesLeft = 0;
                    }

                    return;
                }
            }
            catch (XmlRpcException exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.MsisdnRetrieval, exception);
            }

            Refresh(ClientSettings.Default.NextRetrieveMsisdnWait);
        }

        private void OnConnectionStateChanged(object sender, ElementEventArgs<ConnectionState> e)
        {
            if (e.Element != ConnectionState.Connected)
            {
                return;
            }

            lock (syncRoot)
            {
                triesLeft = ClientSettings.Default.RetrievalTriesCount;
            }

            Refresh(ClientSettings.Default.FirstRetrieveMsisdnWait);
        }
    }

    /// <summary>
    /// The strings of this assembly are hidden behind numbers and are not decoded here: each
    /// lookup gives back the number it is given, as text.
    /// </summary>
    internal static class StringTable
    {
        public static string aj(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
