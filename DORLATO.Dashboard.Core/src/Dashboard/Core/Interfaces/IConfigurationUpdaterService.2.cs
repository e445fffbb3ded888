/*
 * Configuration updater service; adds an Initialize method to the updater, refresh and service
 * contracts.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IConfigurationUpdaterService : IUpdaterService<ConfigurationUpdateInfo>, IRefreshService, IService
    {
        void Initialize();
    }
}
