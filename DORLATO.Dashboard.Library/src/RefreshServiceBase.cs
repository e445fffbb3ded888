/*
 * Serves as the base for refresh services and gates each refresh on a user-rights constraint and
 * on a quick-refresh interval. RefreshImmediatly and Refresh either run the base refresh or trace
 * a warning when refreshing is not allowed. RefreshImmediatly runs the base refresh through
 * TaskManager.ExecuteOnce on SyncObject, and when refused it may also raise RefreshForbidden. The
 * periodic DoInternalWork falls back to CheckForUpdates when the user-aware check fails. It
 * rejects a refresh that lands inside the quick-refresh interval and otherwise calls
 * PerformCheckForUpdates, which by default clears recorded timer times. Derived classes supply the
 * constraint through GetRefreshConstraint.
 */
using System;
using System.Collections.Generic;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Resources.Library;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    internal abstract partial class RefreshServiceBase : BaseService, IRefreshService, IUsersAwareService
    {
        #region Fields

        private bool _checkQuickRefresh;
        private bool _checkImmediateQuickRefresh;

        private EventHandler _refreshRejected;
        private EventHandler<ElementEventArgs<RefreshConstraint>> _refreshForbidden;

        private ISimHelper _simHelper;
        private DateTime _lastRefresh;
        private UpdateServiceTimers _serviceTimers;
        private IDictionary<string, IList<DateTime>> _timers;

        #endregion

        #region Constructors

        protected RefreshServiceBase()
            : base()
        {
            // Recorded refresh times are kept per string key. By default the quick-refresh
            // interval is checked and the immediate variant is off.
            _timers = new Dictionary<string, IList<DateTime>>();
            CheckQuickRefresh = true;
            CheckImmediateQuickRefresh = false;
        }

        #endregion

        #region Properties

        public bool CheckQuickRefresh
        {
            get { return _checkQuickRefresh; }
            set
            {
                SetProperty(() => CheckQuickRefresh, ref _checkQuickRefresh, value);
            }
        }

        public bool CheckImmediateQuickRefresh
        {
            get { return _checkImmediateQuickRefresh; }
            set
            {
                SetProperty(() => CheckImmediateQuickRefresh, ref _checkImmediateQuickRefresh, value);
            }
        }

        #endregion

        #region Events

        public event EventHandler RefreshRejected
        {
            add { _refreshRejected += value; }
            remove { _refreshRejected -= value; }
        }

        public event EventHandler<ElementEventArgs<RefreshConstraint>> RefreshForbidden
        {
            add { _refreshForbidden += value; }
            remove { _refreshForbidden -= value; }
        }

        #endregion

        #region Methods

        public override void RefreshImmediatly(bool invokeEvents)
        {
            RefreshConstraint refreshConstraint;

            if (IsRefreshable(out refreshConstraint))
            {
                // The base refresh is wrapped in TaskManager.ExecuteOnce with SyncObject, not
                // called directly.
                TaskManager.ExecuteOnce(SyncObject, () => base.RefreshImmediatly(invokeEvents) );
            }
            else
            {
                TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch10, Properties.Resources.RefreshDeferredBecauseOfLimitedAccess);

                // The warning is traced on every refusal, but the event carrying the constraint is
                // raised only when the caller asks for events and a handler is attached.
                if ((_refreshForbidden != null) && invokeEvents)
                {
                    _refreshForbidden(this, new ElementEventArgs<RefreshConstraint>(refreshConstraint) );
                }
            }
        }

        public override void Refresh()
        {
            // Unlike RefreshImmediatly, a refused Refresh only traces and never raises
            // RefreshForbidden.
            if (UsersAwareCheckForRefresh())
            {
                base.Refresh();
                return;
            }

            TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch10, Properties.Resources.RefreshDeferredBecauseOfLimitedAccess);
        }

        protected override void DoInternalWork()
        {
            // When the user-aware check fails, CheckForUpdates still runs directly. This skips
            // both the interval check and PerformCheckForUpdates, so recorded timers are not
            // cleared on this path.
            if (!UsersAwareCheckForRefresh())
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch10,
                    Properties.Resources.QuickCheckIsNotEnabled, this.FriendlyName);

                CheckForUpdates();
                return;
            }

            if (CheckQuickRefresh)
            {
                // A returned time means a refresh already falls inside the quick-refresh interval,
                // so this run is rejected; no value lets the check proceed.
                var now = CheckNoRefreshInInterval();
                if (now.HasValue)
                {
                    // throw back the event
                    if (_refreshRejected != null)
                    {
                        _refreshRejected(this, EventArgs.Empty);
                    }

                    // record what will be done next time
                    if (!SwallowErrors)
                    {
                        WriteTimerTime(now);
                    }
                    return;
                }
            }

            PerformCheckForUpdates();
        }

        protected override void RearmTimer()
        {
            // A null AutoCheck keeps the current Interval before the timer is rearmed.
            if (Config.AutoCheck != null)
            {
                Interval = Config.AutoCheck.TimeSpan;
            }

            base.RearmTimer();
        }

        protected abstract RefreshConstraint GetRefreshConstraint();

        protected virtual void PerformCheckForUpdates()
        {
            CleanTimers();
        }

        /// <summary>
        /// Timers are cleared whenever error swallowing changes, because refresh times are recorded
        /// only while errors are not swallowed.
        /// </summary>
        protected virtual void OnSwallowErrorsChanged(Boolean value)
        {
            CleanTimers();
        }

        #endregion
    }
}
