using DORLATO.DashBoard.Core.BusinessEntities.Installation;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Shuts down or restarts Windows.
    /// </summary>
    public interface IShutdownWindowsHelper
    {
        /// <summary>
        /// What type of shutdown you want to perform.
        /// </summary>
        int ExitWindows(ExitWindowsFlag exitType, ShutdownReasonFlag reason);

        /// <summary>
        /// Shutdown the windows system.
        /// </summary>
        /// <param name="message">A message to the user in the shutdown dialog.</param>
        /// <param name="timeOutSeconds">Seconds to wait until initiating the shutdown sequence.</param>
        /// <param name="reboot">If true, reboot the system.</param>
        /// <returns>int value containing error code.</returns>
        int SystemShutdown(string message, int timeOutSeconds, bool reboot);
    }
}
