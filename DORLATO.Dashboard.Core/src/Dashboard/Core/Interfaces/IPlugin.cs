/*
 * Plugin contract with initialization, a settable helper, a group name, an extension object and an
 * activation check for an operator name and dongle.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;

    public interface IPlugin : IService
    {
        void Initialize();

        IPluginHelper    PluginHelper { get; set;}

        string GroupName { get; }

        object Extension { get; }

        bool CanActivate(string operatorName, CompositeDevice dongle);
    }
}
