using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Library;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The timers and the refresh rules of the updaters. A refresh is allowed while the refresh
    /// constraint is None or Instant; Roaming and UserRights forbid it. Within the allowed ones,
    /// a refresh is rejected while the last one is closer than GlobalIgnoreInterval, or while the
    /// current user has already asked PerUserMaximumShots times within PerUserIgnoreInterval.
    /// </summary>
    internal abstract partial class RefreshServiceBase
    {
        #region Properties

        /// <summary>
        /// The timers of the service (AutoCheck is the polling interval).
        /// </summary>
        public UpdateServiceTimers Config
        {
            get { return _serviceTimers; }
            set { _serviceTimers = value; }
        }

        /// <summary>
        /// The timers of the service, under the name the URL decorator updater gives them.
        /// </summary>
        public UpdateServiceTimers Lifetime
        {
            get { return Config; }
            set { Config = value; }
        }

        /// <summary>
        /// Errors of background refreshes are only traced. Changing it forgets the refreshes
        /// recorded for the users.
        /// </summary>
        public new bool SwallowErrors
        {
            get { return base.SwallowErrors; }
            set
            {
                if (base.SwallowErrors != value)
                {
                    base.SwallowErrors = value;
                    OnSwallowErrorsChanged(value);
                }
            }
        }

        /// <summary>
        /// Text of the exception thrown when a check asked by the user fails.
        /// </summary>
        protected virtual string ErrorMessage
        {
            get { return string.Format(UpdateErrorMessages.Default, FriendlyName); }
        }

        /// <summary>
        /// Text of the exception thrown when a check fails and errors are not swallowed.
        /// </summary>
        protected virtual string SwallowedErrorsMessage
        {
            get { return ErrorMessage; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the timers of the service.
        /// </summary>
        public void SetFrequency(UpdateServiceTimers value)
        {
            Config = value;
        }

        public ISimHelper GetSimHelper()
        {
            return _simHelper;
        }

        public void SetSimHelper(ISimHelper value)
        {
            _simHelper = value;
        }

        /// <summary>
        /// The SIM helper also describes the device (manufacturer, model, identity).
        /// </summary>
        protected ISimHelper GetDeviceInfoHelper()
        {
            return _simHelper;
        }

        /// <summary>
        /// Called when a check is asked by the user (CheckImmediateQuickRefresh set).
        /// </summary>
        protected virtual void OnRefreshStarted(bool isUserInitiated)
        {
        }

        /// <summary>
        /// Called when a background check may run.
        /// </summary>
        protected virtual void OnRefreshEnded()
        {
        }

        /// <summary>
        /// True when the refresh constraint allows a refresh now.
        /// </summary>
        protected bool IsRefreshable(out RefreshConstraint refreshConstraint)
        {
            refreshConstraint = GetRefreshConstraint();
            return refreshConstraint == RefreshConstraint.None || refreshConstraint == RefreshConstraint.Instant;
        }

        /// <summary>
        /// True when the users may have the service refreshed now (no roaming, enough rights).
        /// </summary>
        protected bool UsersAwareCheckForRefresh()
        {
            RefreshConstraint refreshConstraint;
            return IsRefreshable(out refreshConstraint);
        }

        /// <summary>
        /// Runs the check when the constraint allows it, as asked by the user when
        /// CheckImmediateQuickRefresh is set; otherwise raises RefreshForbidden.
        /// </summary>
        protected void CheckForUpdates()
        {
            RefreshConstraint refreshConstraint;
            if (!IsRefreshable(out refreshConstraint))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch10, "{0}: refresh forbidden ({1}).", FriendlyName, refreshConstraint);
                if (_refreshForbidden != null)
                {
                    _refreshForbidden(this, new ElementEventArgs<RefreshConstraint>(refreshConstraint));
                }

                return;
            }

            if (CheckImmediateQuickRefresh)
            {
                OnRefreshStarted(true);
            }
            else
            {
                OnRefreshEnded();
            }
        }

        /// <summary>
        /// Returns the current time when a refresh must be rejected: the last one is closer than
        /// GlobalIgnoreInterval, or the current user has refreshed PerUserMaximumShots times
        /// within PerUserIgnoreInterval. Otherwise records this refresh and returns null. An
        /// Instant constraint is never rejected.
        /// </summary>
        protected DateTime? CheckNoRefreshInInterval()
        {
            DateTime now = DateTime.Now;
            UpdateServiceTimers timers = Config;

            if (timers == null || GetRefreshConstraint() == RefreshConstraint.Instant)
            {
                _lastRefresh = now;
                return null;
            }

            lock (_timers)
            {
                if (timers.GlobalIgnoreInterval != null && now - _lastRefresh < timers.GlobalIgnoreInterval.TimeSpan)
                {
                    return now;
                }

                IList<DateTime> userTimes = GetUserTimes();
                if (timers.PerUserIgnoreInterval != null)
                {
                    for (int index = userTimes.Count - 1; index >= 0; index--)
                    {
                        if (now - userTimes[index] >= timers.PerUserIgnoreInterval.TimeSpan)
                        {
                            userTimes.RemoveAt(index);
                        }
                    }
                }

                if (timers.PerUserMaximumShots > 0 && userTimes.Count >= timers.PerUserMaximumShots)
                {
                    return now;
                }

                userTimes.Add(now);
                _lastRefresh = now;
                return null;
            }
        }

        /// <summary>
        /// Records a rejected refresh of the current user, so that it counts among the shots.
        /// </summary>
        protected void WriteTimerTime(DateTime? time)
        {
            if (!time.HasValue)
            {
                return;
            }

            lock (_timers)
            {
                GetUserTimes().Add(time.Value);
            }
        }

        /// <summary>
        /// Forgets the refreshes recorded for the users.
        /// </summary>
        protected void CleanTimers()
        {
            lock (_timers)
            {
                _timers.Clear();
            }
        }

        private IList<DateTime> GetUserTimes()
        {
            string user = Environment.UserName ?? string.Empty;
            IList<DateTime> times;
            if (!_timers.TryGetValue(user, out times))
            {
                times = new List<DateTime>();
                _timers.Add(user, times);
            }

            return times;
        }

        #endregion
    }
}
