/*
 * Stores the persisted per-SIM repositories and tracks the one for the SIM that is currently
 * inserted. The constructor loads all repositories from the configured file. On start the
 * repository matching the current SIM identity is selected, or a new one is created and added; on
 * suspend or stop the selection is cleared. The SetCurrent callback copies the selection to
 * SimHelper and then raises CurrentRepositoryChanged.
 */
using System;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Library;

using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library;

namespace DORLATO.Dashboard.Library
{
    internal sealed class SimRepositoriesService : MinimalService, ISimRepositoriesService
    {
        private SimRepository m_current;

        #region ctor

        public SimRepositoriesService()
        {
            PersistentSimContainers<SimRepository> simStores = new PersistentSimContainers<SimRepository>();
            simStores.FileName = DORLATO.Dashboard.Library.Properties.SimSettings.Default.SmsStoreFileName;
            SimRepositories = simStores;
            // Loading happens during construction, so the file is read as soon as the service is
            // created.
            LoadRepositories();
        }

        #endregion ctor

        #region properties

        public override string FriendlyName
        {
            get { return StringResolver.GetString(-940362481); }
        }

        public SimRepository Current
        {
            get { return m_current; }
        }

        protected void SetCurrent(SimRepository value)
        {
            this.SetProperty(StringResolver.GetString(-940375764), ref m_current, value, OnCurrentRepositoryChanged);
        }

        public ISimHelper SimHelper
        {
            get;
            set;
        }

        #endregion propertes

        #region public methods

        public event EventHandler CurrentRepositoryChanged;

        /// <summary>
        /// After loading, each repository's SMS store is initialized, the same step
        /// CreateFromIdentity applies to new repositories.
        /// </summary>
        public void LoadRepositories()
        {
            SimRepositories.Load();

            foreach (SimRepository sim in Simrepositories)
            {
                sim.SmsStore.Initialize();
            }
        }

        public void SaveRepositories()
        {
            SimRepositories.Save();
        }

        #endregion methods

        #region service methods

        protected override void OnStarted()
        {
            // SimHelper must be assigned before start, since the current SIM identity is read from
            // it here.
            string currentSimIdentity = SimHelper.CurrentInfo.Identity;
            if (Simrepositories.Contains(currentSimIdentity))
            {
                SetCurrent(Simrepositories[currentSimIdentity]);

            }
            else
            {
                // The new repository is only added in memory; it reaches the file the next time
                // SaveRepositories runs.
                SimRepository simFile = CreateFromIdentity(currentSimIdentity);
                Simrepositories.Add(simFile);

                SetCurrent(simFile);
            }

            base.OnStarted();
        }

        protected override void OnSuspended()
        {
            base.OnSuspended();
            // Clearing the selection also sets SimHelper.CurrentRepository to null through the
            // change callback.
            SetCurrent(null);
        }

        protected override void OnStopped()
        {
            base.OnStopped();
            SetCurrent(null);
        }

        #endregion service methods

        private void OnCurrentRepositoryChanged(SimRepository sim)
        {
            // SimHelper is updated before the event so that handlers reading it already see the
            // new repository.
            SimHelper.CurrentRepository = sim;
            if (CurrentRepositoryChanged != null)
            {
                CurrentRepositoryChanged.Invoke(this, EventArgs.Empty);
            }
        }

        private static SimRepository CreateFromIdentity(string currentSimIdentity)
        {
            SimRepository simRepository = new SimRepository() { Identity = currentSimIdentity };
            simRepository.SmsStore.Initialize();

            return simRepository;
        }

        PersistentSimContainers<SimRepository> SimRepositories { get; set; }
        /// <summary>
        /// The loaded collection inside the persistent wrapper, looked up by SIM identity through
        /// Contains and the indexer.
        /// </summary>
        SimContainers<SimRepository> Simrepositories { get { return this.SimRepositories.Element; } }
    }
}
