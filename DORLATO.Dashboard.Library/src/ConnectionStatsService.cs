/*
 * Reports traffic statistics for a network adapter, read through a routing helper while the
 * service is active. Each reading carries the time elapsed on a stopwatch. Byte totals are reduced
 * by a stored previous snapshot whenever one exists. Starting the service resets the statistics,
 * while stopping or suspending it pauses the stopwatch, so durations cover only the running
 * periods.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.BusinessEntities;
using SerializableTimeSpan = DORLATO.DashBoard.Core.BusinessEntities.SerializableTimeSpan;

namespace DORLATO.Dashboard.Library
{
    [InheritedExport(typeof(IAdapterStatsHelper)), InheritedExport(typeof(IService))]
    internal sealed partial class ConnectionStatsService : MinimalService, IAdapterStatsHelper
    {
        #region Fields

        private Adapter _adapter;
        private IRoutingHelper _routingHelper;
        private ConnectionStats _previousStats = null;
        private readonly Stopwatch _stopWatch;
        private bool _isFirstConnection;

        #endregion

        #region Constructors

        public ConnectionStatsService() : base()
        {
            _stopWatch = new Stopwatch();
        }

        #endregion

        #region Properties

        public Adapter Adapter
        {
            get { return _adapter; }
            set { _adapter = value; }
        }

        public IRoutingHelper RoutingHelper
        {
            get { return _routingHelper; }
            set { _routingHelper = value; }
        }

        public override string FriendlyName
        {
            get { return Properties.Resources.AdapterStatsHelperName; }
        }

        #endregion

        public ConnectionStats GetStats()
        {
            // A pending first-connection flag triggers a reset before the reading, so the new
            // connection starts from a fresh baseline.
            if (_isFirstConnection)
            {
                ResetForFirstConnection();
            }

            // An inactive service, or a missing routing helper or adapter, yields
            // ConnectionStats.Empty instead of a helper call.
            ConnectionStats result = (base.IsActive && (RoutingHelper != null) && (Adapter != null))
                ? RoutingHelper.GetStats(Adapter)
                : ConnectionStats.Empty;

            // Duration is stamped only on a real reading, which leaves ConnectionStats.Empty
            // unchanged.
            if (result != ConnectionStats.Empty)
            {
                result.Duration = new SerializableTimeSpan { TimeSpan = _stopWatch.Elapsed };
            }

            if (_previousStats != null)
            {
                // If a counter falls below the baseline, the baseline is lowered to match it, so
                // the result is zero rather than negative. For example, a baseline of 5000 and a
                // reading of 1200 give 0; a later reading of 1500 then gives 300.
                if (result.TotalBytesReceived < _previousStats.TotalBytesReceived)
                {
                    _previousStats.TotalBytesReceived = result.TotalBytesReceived;
                }

                if (result.TotalBytesSent < _previousStats.TotalBytesSent)
                {
                    _previousStats.TotalBytesSent = result.TotalBytesSent;
                }

                result.TotalBytesReceived -= _previousStats.TotalBytesReceived;
                result.TotalBytesSent -= _previousStats.TotalBytesSent;
            }

            return result;
        }

        #region Private methods

        #region Service private methods

        protected override void OnStarted()
        {
            // Statistics are reset before the base start runs, so the first reading after a start
            // does not include earlier traffic.
            ResetStats();

            base.OnStarted();
        }

        protected override void OnStopped()
        {
            // Pausing the stopwatch freezes the Duration reported by later readings until it runs
            // again.
            _stopWatch.Stop();

            base.OnStopped();
        }

        protected override void OnSuspended()
        {
            _stopWatch.Stop();

            base.OnSuspended();
        }

        #endregion

        #endregion
    }
}
