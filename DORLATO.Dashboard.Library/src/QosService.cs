/*
 * Measures a rough download rate over Wi-Fi. CalculateQos tries the configured servers in order:
 * it routes each server's resolved addresses through Wi-Fi with the routing helper, checks the
 * server by ping or by an HTTP test page, then times a download of a bandwidth test page.
 * Addresses that got a Wi-Fi route are kept in a shared list so RemoveWifiUrls can delete those
 * routes later. RoutingHelper must be set before these methods are called, since the constructor
 * supplies only the web helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using System.Diagnostics;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    sealed class QosService : IQosService
    {
        private EventHandler<QosCalculationEventArgs> _pageDownloaded;
        /// <summary>
        /// Addresses currently routed over Wi-Fi, kept free of duplicates by SetWifiPath;
        /// GetWifiAddresses returns this list itself, so clearing the result clears the field.
        /// </summary>
        private IList<IPAddress> _cachedWifiUrls;
        private IWebHelper _webHelper;

        public QosService()
        {
            _cachedWifiUrls = new List<IPAddress>();
            SetWebHelper(Factory.Instance.Helpers.CreateWebHelper());
        }

        #region IQosService Membres

        public IRoutingHelper RoutingHelper { get; set; }


        /// <summary>
        /// When true, servers are checked by ping; otherwise by downloading and comparing the test
        /// page.
        /// </summary>
        public bool UsePing { get; set; }


        public IList<IPAddress> GetWifiAddresses()
        {
            return _cachedWifiUrls;
        }


        public IWebHelper GetWebHelper()
        {
            return _webHelper;
        }

        public void SetWebHelper(IWebHelper webHelper)
        {
            _webHelper = webHelper;
        }

        public event EventHandler<QosCalculationEventArgs> PageDownloaded
        {
            add { _pageDownloaded += value; }
            remove { _pageDownloaded -= value; }
        }

        public bool MakeUrlUseWifi(Uri url)
        {
            // Every resolved address is routed, not only the first; the result is true if at least
            // one route succeeded, and false if no address resolved.
            IPAddress[] addresses = IPHelper.GetAddresses(url.DnsSafeHost);
            bool atLeastOne = false;
            foreach (IPAddress address in addresses)
            {
                if (SetWifiPath(address)) atLeastOne = true;
            }
            return atLeastOne;
        }


        public void RemoveWifiUrls()
        {
            // The list is cleared only after every route in it has been removed.
            foreach (IPAddress address in GetWifiAddresses())
            {
                RoutingHelper.RemoveWifiRoute(address);
            }
            GetWifiAddresses().Clear();
        }


        public double? CalculateQos()
        {
            // Returns null without contacting any server when Wi-Fi is not ready.
            if (RoutingHelper.IsWifiReady)
            {
                // The first server that can be routed and passes the check gives the result, and
                // no later server is tried.
                foreach (string server in Qos.Default.Servers)
                {
                    try
                    {
                        // The test methods overwrite builder.Path, so the bandwidth download
                        // reuses the host and scheme of this builder with a different path.
                        UriBuilder builder = new UriBuilder(server);
                        if (MakeUrlUseWifi(builder.Uri))
                        {
                            if (TestServerConnexion(builder))
                                return DownloadBandwidthTestPage(builder);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception from one server is logged as a warning and the next server
                        // is tried; if all fail, null is returned.
                        TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch04, ex);
                    }
                }
            }
            return null;
        }

        private bool SetWifiPath(IPAddress address)
        {
            RoutingHelper.SetWifiRoute(address);
            // Allows one initial SetWifiRoute plus three retries: after the fourth route attempt
            // still fails the check, the counter is 3 and false is returned without recording the
            // address.
            int safeCounter = 0;
            while (!RoutingHelper.IsBestRouteUseWifi(address))
            {
                if (safeCounter >= 3) return false;
                RoutingHelper.SetWifiRoute(address);
                safeCounter++;
            }
            //if we get here, everything's fine, add the address to the end list
            if (!GetWifiAddresses().Contains(address))
                GetWifiAddresses().Add(address);

            return true;
        }

        private bool TestServerConnexion(UriBuilder builder)
        {
            if (UsePing)
            {
                return TestServerConnexionUsingPing(builder.Uri);
            }
            else
            {
                return TestServerConnexionUsingHttpGet(builder);
            }
        }


        private bool TestServerConnexionUsingPing(Uri uri)
        {
            try
            {
                System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping();
                // Pings the host name with Ping's default timeout; any exception counts as
                // unreachable.
                System.Net.NetworkInformation.PingReply reply = pingSender.Send(uri.DnsSafeHost);
                return reply.Status == System.Net.NetworkInformation.IPStatus.Success;
            }
            catch 
            {
                return false;
            }
        }

        private bool TestServerConnexionUsingHttpGet(UriBuilder builder)
        {
            // The server counts as reachable only when the body equals the configured content
            // exactly.
            builder.Path = Qos.Default.ServerTestPage; //Get the test page
            string downloadedContent = InternalDownloadData(builder.Uri);
            return downloadedContent == Qos.Default.ServerTestContent;
        }

        private double DownloadBandwidthTestPage(UriBuilder builder)
        {
            builder.Path = Qos.Default.BandwidthTestPage; //Get the test page
            Stopwatch timer = Stopwatch.StartNew();
            string downloadedContent = InternalDownloadData(builder.Uri);
            timer.Stop();
            TimeSpan completionTime = timer.Elapsed;
            // Counts characters of the decoded string, not bytes on the wire.
            long size = downloadedContent.Length; //use approximation for bits (we only need a decent approximation)

            if (_pageDownloaded != null)
                _pageDownloaded(this, new QosCalculationEventArgs { Qos = size });

            // Rate is characters per second; for example, 500000 characters in 2.5 seconds gives
            // 200000.
            return size / completionTime.TotalSeconds;
        }

        private string InternalDownloadData(Uri uri)
        {
            WebRequestOptions options = new WebRequestOptions
            {
                FollowRedirections = true, //If the status code is a redirection the request must be issued to the proper address.
                CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore), //We must ensure no cached page is used for server bandwidth independency
                Timeout = Qos.Default.QosTimeout, //Ensure that the download process cannot be infinite.
            };
            return GetWebHelper().DownloadData(uri.ToString(), options);
        }
        #endregion
    }

}
