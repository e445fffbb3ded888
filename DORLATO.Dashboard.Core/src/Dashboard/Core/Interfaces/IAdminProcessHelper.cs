/*
 * Process, service and install-state calls: start a process and keep its info by id, run services,
 * read paths, versions and install time, and mark or query pending install completion.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdminProcessHelper
    {
        int StartAdminProcess(string path, string args);

        ProcessInfo GetProcessInfo(int processId);
        void RemoveProcessInfo(int processId);

        bool RunService(string name);

        bool MakeServiceStartAutomatic(string serviceName);

        /// <summary>
        /// args is passed by ref, so the call may both read it and replace it.
        /// </summary>
        string ReadSoftwarePath(string directory, string appName, ref string args);

        Version ReadModuleVersion(string name);

        DateTime? ReadInstallDateTime();

        void RegisterForUsbAutoRun(string path);

        void MarkFinishInstall(FinishInstallReason reason);
        void RemoveFinishInstall(FinishInstallReason reason);
        /// <summary>
        /// Takes and returns FinishInstallReason, a flag set, so one call can ask about FirstLaunch
        /// and Reboot together.
        /// </summary>
        FinishInstallReason IsFinishInstallPending(FinishInstallReason reason);
        FinishInstallReason ShouldFinishInstall(FinishInstallReason reason);

        void DeactivateWindowsUpdateForDrivers();
        void RollbackWindowsUpdateForDrivers();

        void PreventKill(int processId);
    }
}
