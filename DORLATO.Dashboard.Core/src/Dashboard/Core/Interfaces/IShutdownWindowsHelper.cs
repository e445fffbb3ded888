/*
 * Declares exiting Windows with exit and reason flags, and shutting down the system with a
 * message, a timeout in seconds and a reboot flag; both return an int.
 */
using DORLATO.Dashboard.Core.BusinessEntities.Installation;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IShutdownWindowsHelper
    {
        int ExitWindows(ExitWindowsFlag exitType, ShutdownReasonFlag reason);
        int SystemShutdown(string message, int timeOutSeconds, bool reboot);
    }
}
