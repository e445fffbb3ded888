using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The baseline the traffic is counted from. A Wi-Fi adapter (one with an ESSID) keeps its
    /// counters from one connection to the next, so its baseline is the first reading after a
    /// start; other adapters count each connection from zero and need none.
    /// </summary>
    internal sealed partial class ConnectionStatsService
    {
        private bool _hasEssid;

        internal void SetHasEssid(bool hasEssid)
        {
            _hasEssid = hasEssid;
        }

        /// <summary>
        /// Drops the baseline and restarts the duration; with an ESSID the next reading sets the
        /// new baseline.
        /// </summary>
        private void ResetStats()
        {
            _previousStats = null;
            _isFirstConnection = _hasEssid;
            _stopWatch.Reset();
            _stopWatch.Start();
        }

        /// <summary>
        /// Takes the adapter's current counters as the baseline. Without a reading yet (service
        /// inactive, no adapter) it is tried again at the next call.
        /// </summary>
        private void ResetForFirstConnection()
        {
            if (!IsActive || RoutingHelper == null || Adapter == null)
            {
                return;
            }

            ConnectionStats baseline = RoutingHelper.GetStats(Adapter);
            if (baseline != null && baseline != ConnectionStats.Empty)
            {
                _previousStats = baseline;
                _isFirstConnection = false;
            }
        }
    }
}
