using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Library
{
    /// <summary>
    /// Base class for services.
    /// </summary>
    public abstract class MinimalService : NotifyObject, IService
    {
        private bool _isActive;
        private ServiceStatus _status;

        #region Events

        public event EventHandler<ElementEventArgs<Exception>> StartException;

        #endregion

        #region Properties

        /// <summary>
        /// Le statut du service.
        /// </summary>
        public ServiceStatus Status
        {
            get { return _status; }
            protected set { SetProperty(ref _status, value, "Status"); }
        }

        /// <summary>
        /// Obtient une valeur indiquant si le service est activ (start).
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            private set { SetProperty("IsActive", ref _isActive, value); }
        }

        /// <summary>
        /// Lance le démarrage du service, sans effectuer aucun contrôle.
        /// </summary>
        protected bool ForceStart { get; set; }

        /// <summary>
        /// Lance l'arrêt du service, sans effectuer aucun contrôle.
        /// </summary>
        protected bool ForceStop { get; set; }

        /// <summary>
        /// Nom du service
        /// </summary>
        public abstract string FriendlyName { get; }

        #endregion

        /// <summary>
        /// ForceStop is on so that Stop always runs OnStopped, even when the service was never
        /// active.
        /// </summary>
        protected MinimalService()
            : base()
        {
            // Stop permettra de forcer les services à s'arrêter correctement, 
            // comme le service ServicesBar qui demande un mise à jour avant de s'arrêter
            ForceStop = true;
        }

        #region IServiceDescriptor methods

        /// <summary>
        /// Démarre le service.
        /// </summary>
        public void Start()
        {
            // Start runs only when the service is inactive, unless ForceStart is set.
            if (ForceStart || (!IsActive))
            {
                try
                {
                    Status = ServiceStatus.Starting;
                    // IsActive is set before OnStarted, so work started from OnStarted (for
                    // example the first refresh) sees an active service.
                    IsActive = true;

                    // Appel de la méthode qui démarre l'exécution du service
                    OnStarted();

                    Status = ServiceStatus.Started;
                }
                catch (Exception e)
                {
                    Status = ServiceStatus.Error;

                    if (StartException != null)
                    {
                        var args = new ElementEventArgs<Exception>(e);
                        StartException(this, args);
                        // A subscriber that handles the failure leaves the service marked Started
                        // and active, and nothing is thrown.
                        if (args.Handled)
                        {
                            Status = ServiceStatus.Started;
                            return;
                        }
                    }

                    // Stop est forcé pour que cette méthode soit sûr de terminer dans l'état attendu.
                    Stop();
                    // The original exception is rethrown after Stop, so Status ends as Stopped
                    // unless Stop itself fails.
                    throw;
                }
            }
        }

        /// <summary>
        /// Suspend l'exécution du service, sans l'arrêter d'une façon permanante.
        /// </summary>
        public void Suspend()
        {
            try
            {
                Status = ServiceStatus.Suspending;

                // IsActive is cleared before OnSuspended, so pending refreshes are ignored while
                // suspended. Start can run again afterwards.
                IsActive = false;

                // Appel de la méthode qui arrête la suspension de l'exécution du service
                OnSuspended();

                Status = ServiceStatus.Suspended;
            }
            catch
            {
                Status = ServiceStatus.Error;
                throw;
            }
        }

        /// <summary>
        /// Stop un service, en arrêtant son exécution d'une façon permanente
        /// </summary>
        public void Stop()
        {
            if (ForceStop || IsActive)
            {
                try
                {
                    Status = ServiceStatus.Stopping;

                    // Cleared before OnStopped, so a job finishing during shutdown does not rearm
                    // the timer.
                    IsActive = false;

                    // Appel de la méthode qui arrête l'exécution du service
                    OnStopped();

                    Status = ServiceStatus.Stopped;
                }
                catch
                {
                    Status = ServiceStatus.Error;
                    throw;
                }
            }
        }

        #endregion

        protected virtual void OnStarted()
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Advanced, DiagnosticSwitches.BaseService, "{0} Started.", FriendlyName);
        }

        protected virtual void OnSuspended()
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Advanced, DiagnosticSwitches.BaseService, "{0} Suspended.", FriendlyName);
        }

        protected virtual void OnStopped()
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Advanced, DiagnosticSwitches.BaseService, "{0} Stopped.", FriendlyName);
        }
    }
}
