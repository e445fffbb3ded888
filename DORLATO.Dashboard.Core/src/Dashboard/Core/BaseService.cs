using System;
using DORLATO.DashBoard.Core.Interfaces;
using System.Threading;
using System.Timers;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core
{
    /// <summary>
    /// Base de tous les services du core
    /// </summary>
    public abstract class BaseService : MinimalService, IService, IDisposable
    {

        #region Properties

        /// <summary>
        /// <c>true</c> if a link state notification should be ignored
        /// if another one arrives before the <see cref="AvoidQuickRefreshWaitTime"/> 
        /// is elapsed
        /// </summary>
        public bool AvoidQuickRefresh { get; set; }

        /// <summary>
        /// see <see cref="AvoidQuickRefresh"/>
        /// </summary>
        public TimeSpan AvoidQuickRefreshWaitTime { get; set; }

        /// <summary>
        /// Will swallow exception while refreshing if set to <c>true</c>
        /// </summary>
        public bool SwallowErrors { get; set; }

        /// <summary>
        /// Managment of tasks execution
        /// </summary>
        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// access to the objet used to synchronise multiple calls to the service
        /// </summary>
        protected object SyncObject { get; set; }

        public virtual TimeSpan Interval
        {
            get
            {
                // Reads the timer directly, so after Resume this reports the remaining time rather
                // than the configured interval.
                return TimeSpan.FromMilliseconds(Timer.Interval);
            }
            set
            {
                PendingInterval = null;
                // Only a real change is written and traced.
                if (Timer.Interval != value.TotalMilliseconds)
                {
                    Timer.Interval = value.TotalMilliseconds;
                    TraceWriter.WriteLine(DiagnosticSwitches.BaseService, FriendlyName + " timer changed to " + value);
                }
            }
        }

        /// <summary>
        /// Defines if the timer refresh is controled by the service itself or not
        /// </summary>
        private bool _autoRefresh;
        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                // Setting this enables or disables the timer immediately, even while the service
                // is stopped.
                _autoRefresh = value;
                Timer.Enabled = value;
            }
        }

        /// <summary>
        /// If set to <c>true</c> will execute <see cref="DoInternalWork"/> when the service is started
        /// </summary>
        protected bool ExecuteAtStart { get; set; }

        private System.Timers.Timer Timer { get; set; }

        private DateTime LastTimeRaised { get; set; }

        private double RemainingTime { get; set; }

        private double? PendingInterval { get; set; }

        #endregion

        #region Optimized Refresh

        private AutoResetEvent jobsQueue;

        #endregion

        #region .ctor
        /// <summary>
        /// Default constructor
        /// Initialize the timer and sets up the default properties
        /// </summary>
        public BaseService()
        {
            // SyncObject keys TaskManager.ExecuteOnce so that refreshes of one service are grouped
            // together.
            SyncObject = new object();
            Timer = new System.Timers.Timer();
            Timer.Elapsed += Timer_Elapsed;
            // By default a refresh runs as soon as the service starts, and rapid refresh requests
            // are collapsed.
            ExecuteAtStart = true;
            AvoidQuickRefresh = true;
            AvoidQuickRefreshWaitTime = DORLATO.Dashboard.Core.Properties.Settings.Default.RefreshIntervalIgnore;
        }

        ~BaseService()
        {
            // The finalizer only disposes the timer.
            Dispose();
        }
        #endregion

        #region Main Handling

        protected override void OnStarted()
        {
            base.OnStarted();
            // Activate must run before the first refresh so that DoWork sees IsActive as true.
            Activate();
            if (ExecuteAtStart)
            {
                // TaskManager must be assigned before Start, otherwise this throws
                // NullReferenceException.
                TaskManager.ExecuteOnce(SyncObject, RefreshOnce);
                TraceWriter.WriteLine(DiagnosticSwitches.BaseService, FriendlyName + " Executed first refresh.");
            }
        }

        protected override void OnStopped()
        {
            base.OnStopped();
            // IsActive is already false here; this only stops further ticks.
            Timer.Enabled = false;
        }

        public virtual void Pause()
        {
            // Keeps the unused part of the current period, e.g. a 30000 ms interval with 12000 ms
            // elapsed leaves 18000.
            RemainingTime = Timer.Interval - (DateTime.Now - LastTimeRaised).TotalMilliseconds;
            if (RemainingTime <= 0)
            {
                // If the period is already over, resuming waits one second rather than zero.
                RemainingTime = 1000;
            }
            TraceWriter.WriteLine(DiagnosticSwitches.BaseService, FriendlyName + " Pausing");
            Stop();
        }

        public virtual void Resume()
        {
            // This overwrites Interval with the remainder; the full interval is restored at the
            // next tick.
            if (!PendingInterval.HasValue)
                PendingInterval = Timer.Interval;
            Timer.Interval = RemainingTime;

            TraceWriter.WriteLine(DiagnosticSwitches.BaseService, FriendlyName + " Resuming: " + Interval);
            Activate();
        }


        /// <summary>
        /// turn this entity into active state
        /// </summary>
        private void Activate()
        {
            // Sets IsActive directly, so OnStarted and its first refresh also run again on Resume.
            IsActive = true;
            LastTimeRaised = DateTime.Now;
            Timer.Enabled = AutoRefresh;
        }

        #region abstracts

        /// <summary>
        /// The core of the service : What must be done when time is elapsed or when an external entity ask for refresh
        /// </summary>
        protected abstract void DoInternalWork();

        #endregion

        private void DoWork()
        {
            try
            {
                // A refresh that arrives after Stop does no work and only confirms the stopped
                // state.
                if (IsActive)
                {
                    DoInternalWork();
                }
                else
                {
                    Stop();
                }
            }
            catch (Exception e)
            {
                // Errors are rethrown only while active and SwallowErrors is false; errors that
                // occur after stopping are always just traced.
                if (IsActive)
                {
                    if (!SwallowErrors)
                        throw;
                }
                DebugException(e);
            }
        }

        protected virtual void RearmTimer()
        {
            // Stop and then Start restarts the countdown from zero.
            Timer.Stop();

            if (AutoRefresh && IsActive)
                Timer.Start();

        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Recorded before refreshing, so Pause measures time from the tick.
            LastTimeRaised = DateTime.Now;
            if (PendingInterval.HasValue)
            {
                Timer.Interval = PendingInterval.Value;
                PendingInterval = null;
            }
            RefreshOnce();
        }

        /// <summary>
        /// Invoke <see cref="RefreshOnce"/> when the manager calls us
        /// </summary>
        protected void RefreshOnce()
        {
            // With AvoidQuickRefresh set, refreshes are debounced through ExecuteLater instead of
            // running right away.
            if (AvoidQuickRefresh)
            {
                TaskManager.ExecuteOnce(SyncObject, ExecuteLater);
            }
            else
            {
                this.DoWork();
            }
        }


        /// <summary>
        /// Bypasses debouncing and the task manager, running on the caller's thread.
        /// </summary>
        public void RefreshImmediatly()
        {
            this.DoWork();
        }

        #region Optimized refresh

        private void ExecuteLater()
        {
            //Stop the timer
            Timer.Stop();

            // A closed event means no debounce job is pending, so a new job starts; otherwise the
            // running job is signalled.
            if (jobsQueue == null || jobsQueue.SafeWaitHandle.IsClosed)
            {
                // Create the queue 
                jobsQueue = new AutoResetEvent(false);

                // First request is not ignored
                TaskManager.ExecuteBackground(DoOneJob);
            }
            else
            {
                try
                {
                    // Each signal restarts the wait in DoOneJob and so delays the refresh.
                    jobsQueue.Set();
                }
                catch (ObjectDisposedException)
                {
                    //ignore the exception
                }
            }
        }

        private void DoOneJob()
        {
            try
            {
                // Loops until no new request arrives within AvoidQuickRefreshWaitTime, so one
                // burst of requests yields one DoWork.
                do
                {
                } while (jobsQueue.WaitOne(AvoidQuickRefreshWaitTime, false));

                try
                {
                    DoWork();
                }
                finally
                {
                    //Rearm the timer
                    if (AutoRefresh && IsActive)
                        Timer.Start();

                    // Closing marks the job as finished, so the next ExecuteLater starts a new
                    // job.
                    jobsQueue.Close();
                }

            }
            catch (Exception e)
            {
                // Rethrowing here happens on the background thread that TaskManager supplied.
                if (!SwallowErrors)
                    throw;
                DebugException(e);
            }

        }
        #endregion

        #endregion



        #region Ressource dispose

        /// <summary>
        /// Release resources
        /// </summary>
        public virtual void Dispose()
        {
            // Only the timer is disposed; the AutoResetEvent is closed by DoOneJob.
            if (Timer != null)
            {
                Timer.Dispose();
            }
        }

        private static void DebugException(Exception e)
        {
            TraceWriter.WriteException(DiagnosticSwitches.BaseService, e);
        }
        #endregion
    
    }
}
