/*
 * Passes each request straight to user32 ExitWindowsEx or advapi32 InitiateSystemShutdown through
 * the P/Invoke declarations of the nested class.
 */
using System.Runtime.InteropServices;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// Logs off, reboots or shuts Windows down when a driver installation asks for it; each
    /// returns 0 on success, else the Windows error code.
    /// </summary>
    internal class ShutdownWindowsHelper : IShutdownWindowsHelper
    {
        public int ExitWindows(ExitWindowsFlag exitType, ShutdownReasonFlag reason)
        {
            // The enum values are cast unchanged, so they must equal the Win32 flag values.
            // GetLastWin32Error can read the failure because the import sets SetLastError.
            return NativeMethods.ExitWindowsEx((uint)exitType, (uint)reason) ? 0 : Marshal.GetLastWin32Error();
        }

        public int SystemShutdown(string message, int timeOutSeconds, bool reboot)
        {
            // A null machine name targets the local machine, and false does not force applications
            // to close.
            return NativeMethods.InitiateSystemShutdown(null, message, (uint)timeOutSeconds, false, reboot) ? 0 : Marshal.GetLastWin32Error();
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll", SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool ExitWindowsEx(uint uFlags, uint dwReason);

            /// <summary>
            /// CharSet.Unicode binds the wide-character entry point and marshals both strings as
            /// UTF-16. Each bool is marshalled as a 4-byte Win32 BOOL.
            /// </summary>
            [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool InitiateSystemShutdown(string lpMachineName, string lpMessage, uint dwTimeout,
                                                             [MarshalAs(UnmanagedType.Bool)] bool bForceAppsClosed,
                                                             [MarshalAs(UnmanagedType.Bool)] bool bRebootAfterShutdown);
        }
    }
}
