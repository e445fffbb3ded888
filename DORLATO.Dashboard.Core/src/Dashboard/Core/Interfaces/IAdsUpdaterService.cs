/*
 * Service with an Enabled switch and per-operator ads configuration plug-ins.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdsUpdaterService : IService
    {
        bool Enabled { get; set; }
        IOperatorPlugins<IAdsConfigurationService> AdsConfiguration { get; }

        void Initialize();
    }
}
