/*
 * Declares how processes are started from LaunchFile arguments, with or without a UAC bypass, and
 * how the current program is quickly restarted. It also exposes the main assembly, a settable
 * process helper and a KillingCurrentProcess event.
 */
using System;
using System.Reflection;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IProcessLauncherHelper
    {
        Assembly MainAssembly { get; }
        IProcessHelper ProcessHelper { get; set; }
        event EventHandler KillingCurrentProcess;
        ProcessInfo Start(LaunchFile launchArgs);
        ProcessInfo StartAndBypassUac(LaunchFile launchArgs);
        void QuickRestart();
        void QuickRestart(LaunchFile launchArgs);
        void QuickRestartAndBypassUac(LaunchFile launchArgs);
    }
}
