/*
 * Configuration updater with which named modules register handlers that receive
 * ModularUpdaterInfo. Unregistering takes the same name and the same handler.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IConfigurationUpdaterService : IUpdaterService<ConfigurationUpdateInfo>
    {
        void RegisterUpdater(string name, EventHandler<ElementEventArgs<ModularUpdaterInfo>> handler);
        void UnregisterUpdater(string name, EventHandler<ElementEventArgs<ModularUpdaterInfo>> handler);
    }
}
