/*
 * Extends IService with loading and saving SIM repositories, a read-only Current repository and a
 * CurrentRepositoryChanged event.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISimRepositoriesService : IService
    {
        SimRepository Current { get; }

        event EventHandler CurrentRepositoryChanged;
        void LoadRepositories();
        void SaveRepositories();
    }
}
