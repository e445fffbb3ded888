/*
 * Launches or uninstalls remote assistance, each returning a bool, using an assigned admin process
 * helper.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IRemoteAssistanceHelper
    {
        IAdminProcessHelper AdminProcessHelper { get; set; }

        bool LaunchRemoteAssistance();

        bool UninstallRemoteAssistance();
    }
}
