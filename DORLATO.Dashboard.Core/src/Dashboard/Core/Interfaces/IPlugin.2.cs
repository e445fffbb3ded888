/*
 * A startable plugin given an IPluginHelper to reach host data and events.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IPlugin : IService
    {
        IPluginHelper PluginHelper { get; set; }
    }
}
