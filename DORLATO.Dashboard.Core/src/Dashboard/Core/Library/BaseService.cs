/*
 * Timer-driven service built on RefreshService and MinimalService. Each tick restarts a stopwatch,
 * applies any pending interval and calls Refresh. Since AvoidQuickRefresh is on, Refresh queues
 * DoWork through TaskManager.ExecuteLatest with OnJobStart and OnJobEnd as callbacks, which stop
 * the timer while a job runs and restart it afterwards. DoWork runs the subclass's DoInternalWork
 * only while the service is active. Pause and Resume use the stopwatch so that, after a resume,
 * the first tick comes after the time that was left rather than after a full interval.
 */
using System;
using System.Diagnostics;
using System.Timers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using Timer = System.Timers.Timer;
using DORLATO.Dashboard.Core.Common;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Library
{
    /// <summary>
    /// Base class for services.
    /// </summary>
    public abstract class BaseService : RefreshService, IDisposable
    {
        /// <summary>
        /// Starts false, so the timer stays off until AutoRefresh is set; Activate copies this
        /// value into Timer.Enabled on each start.
        /// </summary>
        private bool _autoRefresh;

        #region Properties

        /// <summary>
        /// Permet de dire si on veut que les exceptions soient catchées en entrée du timer
        /// </summary>
        public bool SwallowErrors { get; set; }

        /// <summary>
        /// Obtient ou définit l'intervalle de rafraichissement du service.
        /// </summary>
        public virtual TimeSpan Interval
        {
            get { return TimeSpan.FromMilliseconds(Timer.Interval); }
            set
            {
                // An explicit interval replaces any restore that Resume scheduled, so Resume must
                // set PendingInterval only after assigning Interval.
                PendingInterval = null;
                if (Timer.Interval != value.TotalMilliseconds)
                {
                    Timer.Interval = value.TotalMilliseconds;
                    OnPropertyChanged("Interval");
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Advanced, DiagnosticSwitches.BaseService, "{0} timer changed to {1}", FriendlyName, value);
                }
            }
        }

        /// <summary>
        /// Détermine si le service de rafraichissement est actif ou non
        /// </summary>
        public bool AutoRefresh
        {
            get { return _autoRefresh; }
            set
            {
                _autoRefresh = value;
                // Applied at once, even while the service is inactive; ticks then reach Refresh,
                // which ignores them and counts them in IgnoredRefreshCallsCount.
                Timer.Enabled = value;
            }
        }

        /// <summary>
        /// Le Timer utilisé pour les rafraichissements
        /// </summary>
        private Timer Timer { get; set; }

        /// <summary>
        /// Le compteur de durée d'exécution
        /// </summary>
        private Stopwatch Stopwatch { get; set; }

        /// <summary>
        /// Set by Pause and read by Resume; it stays zero if Resume runs without a prior Pause.
        /// </summary>
        private TimeSpan RemainingTime { get; set; }

        /// <summary>
        /// Full interval to restore at the next tick after Resume has shortened Interval; null
        /// otherwise.
        /// </summary>
        private TimeSpan? PendingInterval { get; set; }

        #endregion

        #region Constructor

        protected BaseService()
        {
            Stopwatch = new Stopwatch();
            Timer = new Timer();
            Timer.Elapsed += Timer_Elapsed;

            // Auto Refresh
            ExecuteAtStart = true;
            // ExecuteAtStart makes Start refresh at once, and AvoidQuickRefresh sends every
            // Refresh through ExecuteLater, delayed by AvoidQuickRefreshWaitTime, instead of
            // calling DoWork directly.
            AvoidQuickRefresh = true;
        }

        ~BaseService()
        {
            // The finalizer disposes the timer if the object is collected without Dispose being
            // called.
            Dispose();
        }

        #endregion

        #region Exécution

        protected override void OnStarted()
        {
            base.OnStarted();
            // Runs after base.OnStarted, so an ExecuteAtStart refresh is already queued before the
            // stopwatch restarts and the timer is enabled.
            Activate();
        }

        protected override void OnSuspended()
        {
            base.OnSuspended();
            // IsActive is already false here; stopping the timer keeps ticks from arriving while
            // suspended.
            Timer.Enabled = false;
        }

        protected override void OnStopped()
        {
            base.OnStopped();
            Timer.Enabled = false;
        }

        public virtual void Pause()
        {
            // Interval 60 s with 45 s elapsed since the last tick gives 15 s; 59.5 s elapsed, or
            // more than the interval, gives under a second or a negative value, both raised to 1
            // s.
            RemainingTime = Interval - Stopwatch.Elapsed;
            var minimum = TimeSpan.FromSeconds(1);
            if (RemainingTime <= minimum)
                RemainingTime = minimum;

            TraceWriter.WriteFormattedLine(TraceWriterLevel.Advanced, DiagnosticSwitches.BaseService, "{0} Pausing", FriendlyName);
            // Stop runs even when already inactive because MinimalService sets ForceStop, and
            // OnStopped disables the timer.
            Stop();
        }

        public virtual void Resume()
        {
            // Resume shortens Interval to the remaining time; the full interval is restored at the
            // next tick.
            TimeSpan fullInterval = PendingInterval ?? Interval;
            // Paused with 15 s left of 60 s, this sets Interval to 15 s and then PendingInterval
            // to 60 s. A second Resume before any tick keeps 60 s, because PendingInterval is read
            // first.
            Interval = RemainingTime;
            PendingInterval = fullInterval;
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Advanced, DiagnosticSwitches.BaseService, "{0} Resuming: {1}", FriendlyName, Interval);
            // Start marks the service active and runs OnStarted, which may refresh at once and
            // then re-enables the timer with the shortened interval.
            Start();
        }

        #endregion

        private void Activate()
        {
            Stopwatch.Reset();
            Stopwatch.Start();
            // The stopwatch now measures from activation, so a Pause before the first tick counts
            // from here.
            Timer.Enabled = AutoRefresh;
        }

        protected override void OnJobStart()
        {
            base.OnJobStart();
            // No tick fires while a job runs, so jobs triggered by the timer cannot overlap.
            Timer.Stop();
        }

        protected override void OnJobEnd()
        {
            // The timer is restarted only if the service is still active with AutoRefresh on; a
            // Stop issued during the job keeps it off.
            if (AutoRefresh && IsActive)
                Timer.Start();
            base.OnJobEnd();
        }

        protected override bool OnJobException(Exception e)
        {
            // When SwallowErrors is false, RefreshService's default returns false, leaving the
            // exception unhandled for TaskManager.
            if (!SwallowErrors)
                return base.OnJobException(e); // Handled ?

            DebugException(e);
            return true; // Handled
        }

        protected abstract void DoInternalWork();

        protected override void DoWork()
        {
            try
            {
                // When the service has become inactive, it stops instead of working, which turns
                // off the timer again through OnStopped.
                if (IsActive)
                {
                    // Appel de la méthode qui gère l'exécution du service
                    DoInternalWork();
                }
                else
                {
                    // Arrêt du service
                    Stop();
                }
            }
            catch (Exception e)
            {
                // Errors propagate only while active and not swallowing; an error after the
                // service stopped, or one being swallowed, is only traced.
                if (IsActive && !SwallowErrors)
                    throw;

                DebugException(e);
            }
        }

        protected virtual void RearmTimer()
        {
            Timer.Stop();
            // Stop then Start restarts the countdown from the full Interval.
            if (AutoRefresh && IsActive)
                Timer.Start();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread the timer supplies, which is registered with
            // TaskManager.ThreadsHelper only while the service is active.
            if (IsActive)
                TaskManager.ThreadsHelper.RegisterCurrentThreadForCultureChanges();

            // Démarrage du chronomètre
            Stopwatch.Reset();
            Stopwatch.Start();

            // Restores the full interval after a Resume; the Interval setter also clears
            // PendingInterval, so this happens once.
            if (PendingInterval.HasValue)
                Interval = PendingInterval.Value;
            // When inactive or IgnoreRefreshCalls is set, Refresh only counts the call and
            // returns.
            Refresh();
        }

        private static void DebugException(Exception e)
        {
            TraceWriter.WriteException(TraceWriterLevel.Expert, DiagnosticSwitches.BaseService, e);
        }

        #region IDisposable

        public virtual void Dispose()
        {
            // Arrêt du timer
            if (Timer != null)
                Timer.Dispose();
        }

        #endregion
    }
}
