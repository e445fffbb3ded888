/*
 * Administrative process operations: running a program or service, keeping process information by
 * process id, reading a software path, registering USB auto-run, and marking or querying the steps
 * still pending after installation.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IAdminProcessHelper
    {
        int RunAdmin(string path, string args, bool waitForExecution);

        ProcessInfo GetProcessInfo(int processId);

        void RemoveProcessInfo(int processId);

        bool RunService(string name);

        bool MakeServiceStartAutomatic(string serviceName);

        /// <summary>
        /// args is passed by ref, so the call can hand back arguments along with the returned path.
        /// </summary>
        string ReadSoftwarePath(string directory, string appName, ref string args);

        void RegisterForUsbAutoRun(string path);

        void MarkFinishInstall(FinishInstallReason reason);

        void RemoveFinishInstall(FinishInstallReason reason);

        /// <summary>
        /// Takes and returns FinishInstallReason flags, so one call can ask about several reasons,
        /// e.g. All, and the answer can also hold several.
        /// </summary>
        FinishInstallReason IsFinishInstallPending(FinishInstallReason reason);

        FinishInstallReason ShouldFinishInstall(FinishInstallReason reason);
    }
}
