/*
 * Service that loads and saves SIM repositories, exposing the current one and an event when it
 * changes.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using System;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISimRepositoriesService : IService
    {
        SimRepository Current { get; }

        event EventHandler CurrentRepositoryChanged;

        void LoadRepositories();

        void SaveRepositories();
    }
}
