/*
 * Declares kernel32 entry points that load a native library by file name and release the module
 * handle that load returned.
 */
using System;
using System.Runtime.InteropServices;
namespace DORLATO.Dashboard.Interop
{
    internal sealed partial class KernelNativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, EntryPoint="LoadLibrary")]
        internal static extern IntPtr LoadLibrary(string fileName);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, EntryPoint="FreeLibrary")]
        internal static extern IntPtr FreeLibrary(IntPtr module);
    }
}
