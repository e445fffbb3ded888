using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Properties;
using System.Threading;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Library
{
    /// <summary>
    /// Représente un service supportant les requêtes de rafraichissement
    /// </summary>
    public abstract class RefreshService : MinimalService, IRefreshService
    {
        /// <summary>
        /// Refresh requests are filtered here, then dispatched now, once, or after a delay through
        /// TaskManager.
        /// </summary>
        private bool _ignoreRefreshCalls;

        #region Properties

        /// <summary>
        /// Obtient ou définit une valeur indiquant si on peut ignorer les demandes de rafraichissement du service.
        /// </summary>
        public bool IgnoreRefreshCalls
        {
            get { return _ignoreRefreshCalls; }
            set { SetProperty("IgnoreRefreshCalls", ref _ignoreRefreshCalls, value, OnIgnoreRefreshCallsChanged); }
        }

        /// <summary>
        /// Get the number of refresh calls ignored since the last activation of IgnoreRefreshCalls
        /// </summary>
        public int IgnoredRefreshCallsCount { get; private set; }

        /// <summary>
        /// Obtient ou définit une valeur indiquant si on prévient tout rafraichissement rapide
        /// </summary>
        public bool AvoidQuickRefresh { get; set; }

        /// <summary>
        /// La durée d'attente en cas de rafraichissement trop rapide
        /// </summary>
        public TimeSpan AvoidQuickRefreshWaitTime { get; set; }

        /// <summary>
        /// Gestionnaire de tâches à exécuter de façon asynchrone
        /// </summary>
        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Execute le rafraichissement immédiatement après l'activation
        /// </summary>
        protected bool ExecuteAtStart { get; set; }

        /// <summary>
        /// Execute le job une seule fois
        /// </summary>
        protected bool RefreshOnce { get; set; }

        /// <summary>
        /// L'objet de synchronisation
        /// </summary>
        protected object SyncObject { get; private set; }

        protected bool IsLongRunningTask { get; set; }

        private AutoResetEvent JobsQueue { get; set; }

        #endregion

        protected RefreshService()
        {
            SyncObject = new object();
            RefreshOnce = true;
            // The wait before a deferred refresh comes from the RefreshIntervalIgnore application
            // setting.
            AvoidQuickRefreshWaitTime = Settings.Default.RefreshIntervalIgnore;
        }

        protected override void OnStarted()
        {
            base.OnStarted();
            if (ExecuteAtStart)
            {
                Refresh();
            }
        }

        protected abstract void DoWork();
        private void OnIgnoreRefreshCallsChanged(bool value)
        {
            // The counter restarts only when ignoring is switched on. It keeps counting while
            // ignoring is off.
            if (value)
                IgnoredRefreshCallsCount = 0;
        }

        #region Refresh methods

        /// <summary>
        /// Met à jour le service.
        /// </summary>
        public virtual void Refresh()
        {
            if (!IsActive || IgnoreRefreshCalls)
            {
                // Calls made while inactive are also counted, even when IgnoreRefreshCalls is
                // false.
                IgnoredRefreshCallsCount++;
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.BaseService, "Refresh call ignored for {0} (IsActive = {1} / IgnoreRefreshCalls = {2})", FriendlyName, IsActive, IgnoreRefreshCalls);
                return;
            }

            // AvoidQuickRefresh has priority over RefreshOnce. When it is off, RefreshOnce hands
            // DoWork to TaskManager keyed on SyncObject, and otherwise DoWork runs on the calling
            // thread.
            if (AvoidQuickRefresh)
            {
                ExecuteLater();
            }
            else if (RefreshOnce)
                TaskManager.ExecuteOnce(SyncObject, DoWork);
            else
                DoWork();
        }

        public virtual void Refresh(TimeSpan delay)
        {
            if (!IsActive || IgnoreRefreshCalls)
            {
                IgnoredRefreshCallsCount++;
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.BaseService, "Refresh call ignored for {0} (IsActive = {1} / IgnoreRefreshCalls = {2})", FriendlyName, IsActive, IgnoreRefreshCalls);
                return;
            }

            // This runs after the given delay even when AvoidQuickRefresh is off. The job hooks
            // rearm the timer.
            TaskManager.ExecuteLatest(delay, SyncObject, DoWork, OnJobStart, OnJobEnd, OnJobException, IsLongRunningTask);
        }

        /// <summary>
        /// Skips the IsActive and IgnoreRefreshCalls checks entirely. isUserInitiated is unused in
        /// this base.
        /// </summary>
        public virtual void RefreshImmediatly(bool isUserInitiated)
        {
            DoWork();
        }

        protected virtual bool ExecuteLater()
        {
            return TaskManager.ExecuteLatest(AvoidQuickRefreshWaitTime, SyncObject, DoWork, OnJobStart, OnJobEnd, OnJobException, IsLongRunningTask);
        }

        protected virtual void OnJobStart()
        {
        }

        protected virtual void OnJobEnd()
        {
        }

        protected virtual bool OnJobException(Exception exception)
        {
            return false;
        }

        #endregion
    }
}
