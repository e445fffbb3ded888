using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Remote Access Service (rasapi32.dll) declarations, as Windows declares them (Unicode entry
    /// points). Every function returns 0 on success or a RAS or Win32 error code; 603
    /// (ERROR_BUFFER_TOO_SMALL) asks for a larger buffer, whose size the call has written back.
    /// A null phone book means the default one.
    /// </summary>
    internal static class NativeRasApi
    {
        private const string RasDll = "rasapi32.dll";

        /// <summary>
        /// RasDialFunc2: called by RasDial, on a thread of its own, at each change of the dialing
        /// state (notifier type 2). Returning false stops the notifications.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        internal delegate bool RasCallback(int callbackId, int subEntry, IntPtr handle, int message, RasStateChangeInfo stateInfo, uint error, uint extendedError);

        /// <summary>
        /// Dials a phone-book entry. With no notifier it returns when dialing ends; with one it
        /// returns at once and reports progress through it. The handle is written even on failure.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasDialW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasDial(IntPtr dialExtensions, string phonebook, NativeStringRecord dialParams, uint notifierType, Delegate notifier, ref IntPtr handle);

        /// <summary>
        /// Starts ending the connection; it is gone once RasGetConnectStatus returns 6
        /// (ERROR_INVALID_HANDLE) for it.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasHangUpW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasHangUp(IntPtr handle);

        [DllImport(RasDll, EntryPoint = "RasGetConnectStatusW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasGetConnectStatus(IntPtr handle, ref RasConnectionStatus status);

        /// <summary>
        /// The Size of the first element tells the structure version.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasEnumConnectionsW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasEnumConnections([In, Out] RasPhonebookEntry[] connections, ref int bufferSize, out int count);

        [DllImport(RasDll, EntryPoint = "RasEnumDevicesW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasEnumDevices([In, Out] RasDeviceInfo[] devices, ref int bufferSize, out int count);

        /// <summary>
        /// The device information buffer is no longer used by Windows.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasGetEntryPropertiesW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasGetEntryProperties(string phonebook, string entryName, ref RasEntryParams entry, ref int entrySize, out IntPtr deviceInfo, out int deviceInfoSize);

        /// <summary>
        /// Creates the entry or replaces it.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasSetEntryPropertiesW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasSetEntryProperties(string phonebook, string entryName, ref RasEntryParams entry, int entrySize, IntPtr deviceInfo, int deviceInfoSize);

        [DllImport(RasDll, EntryPoint = "RasGetCredentialsW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasGetCredentials(string phonebook, string entryName, ref RasDialCredentials credentials);

        /// <summary>
        /// Writes the members the Mask names; clearCredentials removes them instead.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasSetCredentialsW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasSetCredentials(string phonebook, string entryName, ref RasDialCredentials credentials, [MarshalAs(UnmanagedType.Bool)] bool clearCredentials);

        [DllImport(RasDll, EntryPoint = "RasGetConnectionStatistics", ExactSpelling = true)]
        internal static extern uint RasGetConnectionStatistics(IntPtr handle, ref RasLinkStatistics statistics);

        /// <summary>
        /// The size is in characters.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasGetErrorStringW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasGetErrorString(uint errorCode, StringBuilder message, int size);

        /// <summary>
        /// Signals the event when the connection (every connection for INVALID_HANDLE_VALUE) is
        /// made or ended, as the flags ask.
        /// </summary>
        [DllImport(RasDll, EntryPoint = "RasConnectionNotificationW", CharSet = CharSet.Unicode, ExactSpelling = true)]
        internal static extern uint RasConnectionNotification(IntPtr handle, SafeWaitHandle waitEvent, WaitFlags flags);
    }
}
