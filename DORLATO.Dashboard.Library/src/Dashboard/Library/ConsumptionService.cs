using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Reads the consumption of the subscription (credits and refills) from the operator's
    /// server and keeps it with the SIM. The address of the server comes from the consumption
    /// section of the remote configuration; until it is known nothing is asked.
    /// </summary>
    internal sealed class ConsumptionService : UpdaterBase<UserConsumptionInfo>
    {
        /// <summary>
        /// Name of the section of the remote configuration that gives the consumption server.
        /// </summary>
        internal const string ModuleName = "Consumption";

        private IConfigurationUpdaterService _configurationUpdater;
        private ISimRepositoriesService _simRepositoriesService;
        private string _serviceUrl;

        public override string FriendlyName
        {
            get { return "ConsumptionService"; }
        }

        public void SetConfigurationUpdater(IConfigurationUpdaterService value)
        {
            if (_configurationUpdater != null)
            {
                _configurationUpdater.UnregisterUpdater(ModuleName, OnModularUpdaterChanged);
            }
            _configurationUpdater = value;
            if (_configurationUpdater != null)
            {
                _configurationUpdater.RegisterUpdater(ModuleName, OnModularUpdaterChanged);
            }
        }

        public void SetSimRepositoriesService(ISimRepositoriesService value)
        {
            _simRepositoriesService = value;
        }

        /// <summary>
        /// Takes the server address of the consumption section; a new address is asked at once.
        /// </summary>
        private void OnModularUpdaterChanged(object sender, ElementEventArgs<ModularUpdaterInfo> e)
        {
            string url = e.Element == null || e.Element.IsEmpty ? null : e.Element.Url;
            if (string.Equals(url, _serviceUrl, StringComparison.Ordinal))
            {
                return;
            }
            _serviceUrl = url;
            if (url != null)
            {
                Refresh();
            }
        }

        protected override string GetDownloadErrorMessage()
        {
            return DORLATO.Dashboard.Resources.Library.Messages.ConsumptionUpdateFailed;
        }

        protected override string GetUpdateUrl()
        {
            return _serviceUrl;
        }

        /// <summary>
        /// Only consumption the server marks as reliable is kept.
        /// </summary>
        protected override bool ShouldCheckUpdate(DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<UserConsumptionInfo> eventArgs)
        {
            return eventArgs.Info != null && eventArgs.Info.Reliable;
        }

        /// <summary>
        /// Keeps the consumption with the current SIM and saves it; without a SIM it cannot be
        /// kept.
        /// </summary>
        protected override UpdateState ResolveUpdateState(UserConsumptionInfo info, bool isUserInitiated)
        {
            SimRepository repository = _simRepositoriesService == null ? null : _simRepositoriesService.Current;
            if (repository == null)
            {
                return UpdateState.UpdateNotAllowed;
            }

            repository.UserConsumption = info;
            _simRepositoriesService.SaveRepositories();
            return UpdateState.Success;
        }
    }
}
