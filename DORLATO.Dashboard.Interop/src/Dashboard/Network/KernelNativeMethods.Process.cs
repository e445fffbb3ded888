using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    internal sealed partial class KernelNativeMethods
    {
        /// <summary>
        /// Returns zero on failure. The handle is closed with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "OpenProcess", SetLastError = true, ExactSpelling = true)]
        internal static extern IntPtr OpenProcess(NativeHandleKind desiredAccess, [MarshalAs(UnmanagedType.Bool)] bool inheritHandle, int processId);

        /// <summary>
        /// Copies size bytes at address in the other process into the buffer; bytesRead tells how
        /// many were copied.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "ReadProcessMemory", SetLastError = true, ExactSpelling = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ReadProcessMemory(IntPtr process, IntPtr address, [Out] byte[] buffer, int size, out int bytesRead);
    }
}
