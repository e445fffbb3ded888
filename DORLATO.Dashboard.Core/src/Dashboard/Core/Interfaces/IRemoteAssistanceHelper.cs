/*
 * Declares launching and uninstalling remote assistance, each reporting success as a bool, with a
 * settable process launcher.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IRemoteAssistanceHelper
    {
        IProcessLauncherHelper ProcessLauncher { get; set; }
        bool LaunchRemoteAssistance();
        bool UninstallRemoteAssistance();
    }
}
