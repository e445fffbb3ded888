/*
 * Periodically decides whether to propose moving the main connection from Wi‑Fi to the mobile
 * dongle or back, based on a QoS score, and applies the mode's or the user's answer. Each tick of
 * the base service hands PerformSwitch to the task manager. That run checks the run conditions,
 * maps the current main connection to a switch direction, lets PreparingSwitch handlers veto,
 * computes QoS, and then TryToSwitch compares it with that direction's threshold. Accepted and
 * refused switches set the next Interval and the refusal count, and reaching MaximumPopUp stops
 * the service until Mode is set again. Suspend and Stop mark the thread of a run in progress so
 * that run gives up before switching.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Resources.Library;
using DORLATO.Dashboard.Settings.UserScope;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using SwitcherMode = DORLATO.Dashboard.Core.BusinessEntities.SwitcherMode;
using SwitchType = DORLATO.Dashboard.Core.BusinessEntities.SwitchType;
using ConfigurationUpdateInfo = DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration.ConfigurationUpdateInfo;

namespace DORLATO.Dashboard.Library
{
    internal sealed class ConnectionSwitcher : BaseService, IConnectionSwitcherService
    {

        #region Fields
        private SwitcherMode _mode;
        /// <summary>
        /// Mirrors the Cancel flag of the last PreparingSwitch raised; it is left unchanged when no
        /// handler is attached.
        /// </summary>
        private bool _wasCanceled;
        /// <summary>
        /// Last QoS result raised, stored even when nobody handles QosCalculated; null until the
        /// first calculation.
        /// </summary>
        private QosCalculationEventArgs _lastQosEvent;
        /// <summary>
        /// Consecutive refusals, reset to zero by an accepted switch or by entering SemiAutomatic
        /// or Automatic, and compared with MaximumPopUp to stop the service.
        /// </summary>
        private int _rejectedPopupCount;
        private IMainConnectionService _mainConnectionService;
        private IDongleService _dongleService;
        private IQosService _qosService;
        private IConfigurationUpdaterService _configurationUpdaterService;
        /// <summary>
        /// Minimum gap between a Switching prompt and the next decision; a run arriving earlier
        /// only pushes Interval to this value.
        /// </summary>
        private TimeSpan _switcherTaskNotReadyInterval;
        /// <summary>
        /// Threads whose run was in progress when the service was suspended or stopped;
        /// PerformSwitch looks for its own thread here and removes the entry before giving up.
        /// </summary>
        private IList<Thread> _closedThreadForWork;
        private Thread _currentWorkingThread;
        /// <summary>
        /// Key passed to TaskManager.ExecuteOnce for every run.
        /// </summary>
        private object _workKey;
        /// <summary>
        /// Retry timer: restarted each time a Switching handler is asked and stopped when Mode
        /// becomes SemiAutomatic or Automatic.
        /// </summary>
        private Stopwatch _startTimer;
        #endregion

        #region Constructors
        public ConnectionSwitcher()
        {
            // Taken once from the QoS defaults; SetMinimalInterval can replace it later.
            SetMinimalInterval(Qos.Default.SwitchMinimalInterval);
            ExecuteAtStart = false;
            SwallowErrors = true;

            _closedThreadForWork = new List<Thread>();
            _workKey = new object();
            // Created but not started, so the minimal-interval gate in PerformSwitch is inactive
            // until the first prompt.
            SetRetryTimer(new Stopwatch());

        }
        #endregion

        #region Events
        public event EventHandler<PreparingSwitchEventArgs> PreparingSwitch;
        public event EventHandler<CancelElementEventArgs<SwitchType>> Switching;
        public event EventHandler<QosCalculationEventArgs> QosCalculated;
        public event EventHandler<CancelElementEventArgs<SwitchType>> SwitchAccepted;
        public event EventHandler<CancelElementEventArgs<SwitchType>> SwitchRefused;
        public event EventHandler SwitchModeChanged;
        #endregion

        #region Properties

        protected Stopwatch GetRetryTimer()
        {
            return _startTimer;
        }

        private void SetRetryTimer(Stopwatch timer)
        {
            _startTimer = timer;
        }

        /// <inheritdoc />
        public override string FriendlyName
        {
            get { return SwitcherServiceStrings.Instance.FriendlyName; }
        }

        public bool WasCanceled
        {
            get { return _wasCanceled; }
            private set { SetProperty("WasCanceled", ref _wasCanceled, value); }
        }

        public SwitcherMode Mode
        {
            get { return _mode; }
            // OnSwitchModeChanged is passed as the callback, so setting a mode is what starts or
            // stops the service.
            set { SetProperty("Mode", ref _mode, value, OnSwitchModeChanged); }
        }

        /// <summary>
        /// The service may run only when the mode is not Manual, the SIM is ready, the main
        /// connection is not ONFI, and either no dongle is present, it is not abroad, or the user
        /// allows abroad connections.
        /// </summary>
        private bool SwitchModeRefresh()
        {
            // A null dongle short-circuits before NetworkInformation is read, so having no dongle
            // counts as allowed.
            bool allowAbroadConnections = DongleService.CurrentDongle == null || !DongleService.CurrentDongle.NetworkInformation.IsAbroad ||
                                          ClientSettings.Default.AllowsAbroadConnections;
            return Mode != SwitcherMode.Manual && DongleService.IsSimReady && GetMainConnectionService().MainConnectionType != MainConnectionType.ONFI && allowAbroadConnections;
        }

        public IMainConnectionService GetMainConnectionService()
        {
            return _mainConnectionService;
        }

        public void SetMainConnectionService(IMainConnectionService mainConnectionService)
        {
            _mainConnectionService = mainConnectionService;
        }

        public IDongleService DongleService
        {
            get { return _dongleService; }
            set { _dongleService = value; }
        }

        public IQosService QosService
        {
            get { return _qosService; }
            set { _qosService = value; }
        }

        public IConfigurationUpdaterService GetConfigurationUpdater()
        {
            return _configurationUpdaterService;
        }

        public void SetConfigurationUpdater(IConfigurationUpdaterService configurationUpdaterService)
        {
            _configurationUpdaterService = configurationUpdaterService;
        }

        public int RejectedPopupCount
        {
            get { return _rejectedPopupCount; }
            set { SetProperty("RejectedPopupCount", ref _rejectedPopupCount, value); }
        }

        public TimeSpan GetMinimalInterval()
        {
            return _switcherTaskNotReadyInterval;
        }

        public void SetMinimalInterval(TimeSpan interval)
        {
            _switcherTaskNotReadyInterval = interval;
        }

        /// <summary>
        /// Both parameter sets are read from settings on each access, so values saved by the
        /// configuration update handler apply to the next run.
        /// </summary>
        public SwitchParams SwitchTo3GParams
        {
            get { return LibrarySettings.Default.SwitchWifiTo3G; }
        }

        public SwitchParams SwitchToWifiParams
        {
            get { return LibrarySettings.Default.Switch3GToWifi; }
        }

        public SwitchParams CurrentParams
        {
            get
            {
                // A Wi‑Fi main connection (To3G) uses the Wi‑Fi to 3G params and a mobile one
                // (ToWifi) the 3G to Wi‑Fi params. Nothing gives null, which CanSwitch treats as
                // not allowed and OnSwitchRefused ignores.
                switch (GetConnectionStatus())
                {
                    case SwitchType.ToWifi:
                        return SwitchToWifiParams;
                    case SwitchType.To3G:
                        return SwitchTo3GParams;
                    
                    default:
                        return null;
                }
            }
        }

        private IList<Thread> ClosedThreadForWork
        {
            get { return _closedThreadForWork; }
            set { _closedThreadForWork = value; }
        }

        private Thread CurrentWorkingThread
        {
            get { return _currentWorkingThread; }
            set { _currentWorkingThread = value; }
        }

        private object WorkKey
        {
            get { return _workKey; }
            set { _workKey = value; }
        }

        public QosCalculationEventArgs GetLastQos()
        {
            return _lastQosEvent;
        }

        public void SetLastQos(QosCalculationEventArgs lastQosEvent)
        {
            SetProperty("LastQosEvent", ref _lastQosEvent, lastQosEvent);
        }

        /// <inheritdoc />
        protected override void OnStarted()
        {
            // Starting while the conditions fail stops the service at once; the SimReady handler
            // and a mode change call StartAndRefresh later.
            if (SwitchModeRefresh())
            {
                TraceWriter.WriteLine(TraceWriterLevel.INFORM, DiagnosticSwitches.DiagnosticSwitch04, "Starting ConnectionSwitcherService ...");
                base.OnStarted();
            }
            else
            {
                Stop();
            }
        }

        protected override void OnSuspended()
        {
            // Marks the thread of a run in progress, so that run returns before switching when it
            // reaches its next closed-thread check.
            if (CurrentWorkingThread != null)
            {
                ClosedThreadForWork.Add(CurrentWorkingThread);
            }
            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            if (CurrentWorkingThread != null)
            {
                ClosedThreadForWork.Add(CurrentWorkingThread);
            }
            TraceWriter.WriteLine(TraceWriterLevel.INFORM, DiagnosticSwitches.DiagnosticSwitch04, "Stopping ConnectionSwitcherService ...");
            base.OnStopped();
        }

        public override void Resume()
        {
            base.Resume();
            TraceWriter.WriteFormattedLine(TraceWriterLevel.INFORM, DiagnosticSwitches.DiagnosticSwitch04, "Resuming ConnectionSwitcherService every {0} ticks...", Interval);
        }
        #endregion
        
        #region Methods

        public void Initialize()
        {
            // SetConfigurationUpdater and DongleService must be set before this call or it throws
            // NullReferenceException; a second call subscribes both handlers twice.
            GetConfigurationUpdater().UpdateSucceeded += ConfigurationUpdaterService_UpdateSucceeded;
            // At the services' start the SIM is not ready yet, which stops the service: it starts
            // once the SIM is.
            DongleService.SimService.SimReady += (sender, e) => StartAndRefresh(Qos.Default.StartDelay);
        }

        public void StartAndRefresh(TimeSpan startDelay)
        {
            // Does nothing while the run conditions fail, leaving the service in whatever state it
            // was.
            if (SwitchModeRefresh())
            {
                //Ne change pas le timer s'il est nul.
                if (startDelay == TimeSpan.Zero)
                {
                    Start();
                    Refresh();
                }
                else
                {
                    Interval = startDelay;
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.INFORM, DiagnosticSwitches.DiagnosticSwitch04, "Change timer interval for {0}", startDelay);
                    Start();
                }
            }
        }

        public void ExecuteOnce(Procedure action)
        {
            // Every run goes through the same WorkKey.
            TaskManager.ExecuteOnce(WorkKey, action);
        }

        public bool CanSwitch()
        {
            // Uses the parameters of the direction that matches the current main connection, so it
            // is false when the status is Nothing.
            return CanSwitchTo(CurrentParams);
        }

        public void OnSwitchAccepted()
        {
            // Lets an answer given outside the Switching event update Interval and the refusal
            // counter the same way SwitchTo does.
            AcceptSwitch(CurrentParams);
        }

        public void OnSwitchRefused()
        {
            RejectSwitch(CurrentParams);
        }

        /// <summary>
        /// Entering SemiAutomatic or Automatic clears refusals and the retry timer so the user's new choice
        /// is honoured at once after the start delay.
        /// </summary>
        private void OnSwitchModeChanged(SwitcherMode mode)
        {
            if (SwitchModeChanged != null)
            {
                SwitchModeChanged(this, EventArgs.Empty);
            }

            switch (mode)
            {
                case SwitcherMode.SemiAutomatic:
                case SwitcherMode.Automatic:
                    // StartAndRefresh may do nothing if the conditions fail, but the counter is
                    // still cleared.
                    RejectedPopupCount = 0;
                    StartAndRefresh(Qos.Default.StartDelay);
                    // With the retry timer stopped, the minimal-interval gate no longer applies,
                    // so the next run may prompt without waiting.
                    GetRetryTimer().Stop();
                    break;
                case SwitcherMode.Manual:
                    // Manual stops the service; any other mode value only raises the event.
                    Stop();
                    break;
            }
        }
        
        /// <inheritdoc />
        protected override void DoInternalWork()
        {
            // The decision runs through the task manager under WorkKey rather than directly in the
            // base-class tick.
            ExecuteOnce(PerformSwitch);
        }

        private void PerformSwitch()
        {
            // Conditions can change between ticks, for example the SIM is no longer ready, the
            // dongle is abroad or the mode became Manual.
            if (!SwitchModeRefresh())
            {
                Stop();
                return;
            }

            // Example: with a minimal interval of 10 minutes and 4 minutes elapsed since the last
            // prompt, this run is skipped and the next one is scheduled 10 minutes later, not
            // after the remaining 6.
            if (GetRetryTimer().IsRunning
                && GetRetryTimer().Elapsed < GetMinimalInterval())
            {
                Interval = GetMinimalInterval();
                return;
            }

            // Recorded so OnSuspended and OnStopped can mark this run as closed; it is cleared in
            // finally.
            CurrentWorkingThread = Thread.CurrentThread;

            TraceWriter.WriteLine(TraceWriterLevel.INFORM, DiagnosticSwitches.DiagnosticSwitch04, "Starting work ...");

            try
            {
                SwitchType nextSwitch = GetConnectionStatus();

                // This check runs before Nothing so that a user who reached the refusal limit
                // keeps the service stopped until Mode is set again, which resets the counter.
                if (HasReachedMaximumPopups(nextSwitch))
                {
                    // On arrête le ConnectionSwitcherService parce que l'utilisateur a blacklisté le Feedback en choisissant de ne plus
                    // le voir pendant un certain temps. On va attendre que l'utilisateur modifie lui-même le mode du switcher pour
                    // réactiver le switch.
                    Stop();
                    return;
                }

                if (nextSwitch == SwitchType.Nothing)
                {
                    // Le Switcher vient d'être démarré et n'a pas encore eu l'occasion de savoir à quel réseau on était connecté.
                    Interval = Qos.Default.SwitchNotReadyRetryInterval;
                    return;
                }

                // A PreparingSwitch handler can veto this attempt and choose its own retry delay;
                // SwitchNotReadyRetryInterval is offered as the default.
                if (PreparingSwitch != null)
                {
                    PreparingSwitchEventArgs ee =
                        new PreparingSwitchEventArgs
                            {
                                SwitchType = nextSwitch,
                                RetryInterval = Qos.Default.SwitchNotReadyRetryInterval
                            };

                    PreparingSwitch(this, ee);

                    WasCanceled = ee.Cancel;

                    if (ee.Cancel)
                    {
                        // If switch preparing was interrupted for a reason, we wait for a while before looking again for a switching opportunity.
                        Interval = ee.RetryInterval;
                        return;
                    }
                }


                // QosCalculated is raised and the result is stored before the closed-thread check,
                // so listeners see the value even when the run is then abandoned.
                double? qos = GetQos(nextSwitch);

                if (ClosedThreadForWork.Contains(CurrentWorkingThread))
                {
                    // Checking if task has been closed to avoid closing a future thread task.
                    ClosedThreadForWork.Remove(CurrentWorkingThread);
                    return;
                }

                if (!qos.HasValue && Qos.Default.RetryIntervalAfterFail > TimeSpan.Zero)
                {
                    // If we failed to calculate Qos, we may wait and retry now to avoid a whole long interval.
                    Thread.Sleep(Qos.Default.RetryIntervalAfterFail);

                    qos = GetQos(nextSwitch);
                }

                if (!IsActive || ClosedThreadForWork.Contains(CurrentWorkingThread))
                {
                    // Checking if task has been closed while working to avoid closing a future thread task.
                    ClosedThreadForWork.Remove(CurrentWorkingThread);
                    return;
                }

                // QoS may still be null here; TryToSwitch treats null as a reason to propose 3G.
                TryToSwitch(qos);
            }
            finally
            {
                // Cleared on every exit so a later suspend or stop does not mark a thread that is
                // no longer running a switch.
                CurrentWorkingThread = null;
                TraceWriter.WriteLine(TraceWriterLevel.INFORM, DiagnosticSwitches.DiagnosticSwitch04, "Finally, work is done !");
            }
        }

        private bool HasReachedMaximumPopups(SwitchType nextSwitch)
        {
            switch (nextSwitch)
            {
                case SwitchType.To3G:
                    return RejectedPopupCount >= SwitchToWifiParams.MaximumPopUp;
                case SwitchType.ToWifi:
                    return RejectedPopupCount >= SwitchTo3GParams.MaximumPopUp;
                // Nothing and any other status never count as having reached the limit.
                default:
                    return false;
            }
        }

        private double? GetQos(SwitchType nextSwitch)
        {
            // Null means the calculation failed; it is still raised and stored.
            double? qos = QosService.CalculateQos();
            
            RaiseQosCalculated(nextSwitch, qos);
            return qos;
        }

        private void RaiseQosCalculated(SwitchType type, double? qos)
        {
            // The cast converts by underlying number between two SwitchType enums from different
            // namespaces, so their members must keep the same values.
            QosCalculationEventArgs switchCalculationEvent = new QosCalculationEventArgs { Qos = qos, Type = (DORLATO.DashBoard.Core.BusinessEntities.SwitchType)type };
            
            if (QosCalculated != null)
            {
                QosCalculated(this, switchCalculationEvent);
            }

            // Stored after the handlers run, so a handler calling GetLastQos still sees the
            // previous result.
            SetLastQos(switchCalculationEvent);
        }

        private void TryToSwitch(double? qos)
        {
            // Read again because the main connection may have changed during the QoS calculation
            // and the retry sleep; a change to Nothing only reschedules.
            SwitchType currentStatus = GetConnectionStatus();

            TraceWriter.WriteFormattedLine(TraceWriterLevel.INFORM, DiagnosticSwitches.DiagnosticSwitch04, "Connection status: {0}, Qos: {1}", currentStatus, qos);
            
            switch (currentStatus)
            {
                case SwitchType.Nothing:
                    Interval = Qos.Default.SwitchNotReadyRetryInterval;
                    break;

                case SwitchType.ToWifi:
                    {
                        // On mobile, Wi‑Fi is proposed only for a known QoS strictly above the
                        // threshold: with threshold 0.6, QoS 0.7 proposes, while 0.6 or null waits
                        // NoSwitch.
                        if (qos.HasValue && qos.Value > SwitchToWifiParams.Threshold)
                        {
                            SwitchTo(SwitchToWifiParams, SwitchType.ToWifi);
                        }
                        else
                        {
                            Interval = SwitchToWifiParams.NoSwitch.TimeSpan;
                        }
                        break;
                    }

                case SwitchType.To3G:
                    {
                        // On Wi‑Fi, 3G is proposed when QoS is unknown or strictly below the
                        // threshold: with threshold 0.4, QoS 0.3 or null proposes, while 0.4 waits
                        // NoSwitch.
                        if (!qos.HasValue || qos.Value < SwitchTo3GParams.Threshold)
                        {
                            SwitchTo(SwitchTo3GParams, SwitchType.To3G);
                        }
                        else
                        {
                            Interval = SwitchTo3GParams.NoSwitch.TimeSpan;
                        }
                        break;
                    }
            }
        }

        private void SwitchTo(SwitchParams switchParams, SwitchType type)
        {
            // The refusal limit was already met. The thread is cleared first so OnStopped does not
            // mark this run, then the service stays stopped until Mode is set again.
            if (!CanSwitchTo(switchParams))
            {
                CurrentWorkingThread = null;
                Stop();
                return;
            }

            // The SwitchAccepted or SwitchRefused event is raised before Interval and the counter
            // are updated.
            if (Switch(type))
            {
                // Accepted switch.
                if (SwitchAccepted != null)
                {
                    SwitchAccepted(this, new CancelElementEventArgs<SwitchType>(type));
                }

                AcceptSwitch(switchParams);
            }
            else
            {
                // Rejected switch.
                if (SwitchRefused != null)
                {
                    SwitchRefused(this, new CancelElementEventArgs<SwitchType>(type));
                }

                RejectSwitch(switchParams);
            }
        }

        /// <summary>
        /// Automatic switches without asking. In semi-automatic mode a Switching handler decides by
        /// cancelling; with no handler the switch counts as refused.
        /// </summary>
        private bool Switch(SwitchType type)
        {
            if (Mode == SwitcherMode.Automatic)
            {
                return true;
            }

            if (Switching != null)
            {
                CancelElementEventArgs<SwitchType> ee = new CancelElementEventArgs<SwitchType>(type);

                Switching(this, ee);

                // Every prompt restarts the retry timer, which turns on the minimal-interval gate
                // for the next run; automatic switches never start it.
                ResetStartTimer();

                return (!ee.Cancel);
            }

            return false;
        }

        /// <summary>
        /// A Wi‑Fi main connection maps to proposing 3G and a mobile one to proposing Wi‑Fi. No
        /// dongle, an ONFI main connection or any other connection gives Nothing.
        /// </summary>
        private SwitchType GetConnectionStatus()
        {
            if (DongleService.CurrentDongle != null
                && GetMainConnectionService().MainConnectionType != MainConnectionType.ONFI)
            {
                switch (GetMainConnectionService().MainConnectionType)
                {
                    case MainConnectionType.Wifi:
                        {
                            return SwitchType.To3G;
                        }
                    case MainConnectionType.Mobile:
                        {
                            return SwitchType.ToWifi;
                        }
                }
            }

            return SwitchType.Nothing;
        }

        private bool CanSwitchTo(SwitchParams switchParams)
        {
            if (switchParams == null)
            {
                return false;
            }
            // With MaximumPopUp 3, prompts are allowed while fewer than 3 refusals are counted; a
            // limit of 0 never allows one.
            return RejectedPopupCount < switchParams.MaximumPopUp;
        }

        /// <summary>
        /// A null params object, as when the status is Nothing, still resets the counter but
        /// leaves the interval unchanged.
        /// </summary>
        private void AcceptSwitch(SwitchParams switchParams)
        {
            if(switchParams != null)
                Interval = switchParams.PopUpAccepted.TimeSpan;
            
            RejectedPopupCount = 0;
        }

        private void RejectSwitch(SwitchParams switchParams)
        {
            // Null params, as when the status is Nothing, leave both the counter and Interval
            // unchanged.
            if (switchParams != null)
            {
                // Trace with MaximumPopUp 3: the first two refusals set Interval to PopUpRejected.
                // The third makes the count 3, clears the thread so OnStopped does not mark this
                // run, and stops the service.
                RejectedPopupCount = RejectedPopupCount + 1;

                if (RejectedPopupCount == switchParams.MaximumPopUp)
                {
                    CurrentWorkingThread = null;
                    Stop();
                    return;
                }

                Interval = switchParams.PopUpRejected.TimeSpan;
            }
        }


        private void ResetStartTimer()
        {
            // Reset followed by Start restarts the elapsed time from zero, even if the timer was
            // already running.
            GetRetryTimer().Reset();
            GetRetryTimer().Start();
        }
        #endregion

        #region Event Handlers
        private void ConfigurationUpdaterService_UpdateSucceeded(object sender, DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<ConfigurationUpdateInfo> e)
        {
            SwitcherInfo info = e.Info.SwitcherInfo;

            // Only a reliable switcher section is applied, and each direction only when present,
            // so a partial update keeps the other direction's saved values.
            if (info != null && info.Reliable)
            {
                if (info.Switch3GToWifi != null)
                {
                    LibrarySettings.Default.Switch3GToWifi = info.Switch3GToWifi;
                }
                if (info.SwitchWifiTo3G != null)
                {
                    LibrarySettings.Default.SwitchWifiTo3G = info.SwitchWifiTo3G;
                }
                // Settings are saved even when neither direction was present in the update.
                LibrarySettings.Default.Save();
            }
        }
        #endregion

        #region ITaskManager Members

        /// <summary>
        /// Explicit interface member exposing the inherited TaskManager, so callers can supply the
        /// manager that ExecuteOnce uses.
        /// </summary>
        ITaskManager IConnectionSwitcherService.TaskManager
        {
            get { return TaskManager; }
            set { TaskManager = value; }
        }

        #endregion
    }
}
