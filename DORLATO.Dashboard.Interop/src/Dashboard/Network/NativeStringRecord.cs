using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Sequential layout keeps the fields in declaration order, which the native call reads by
    /// offset. CharSet.Auto makes the strings Unicode on current Windows, so each SizeConst counts
    /// characters.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    sealed class NativeStringRecord
    {
        /// <summary>
        /// The native side reads this as the record's size, so it must stay first and be computed
        /// from the marshaled layout.
        /// </summary>
        public int ByteSize = Marshal.SizeOf(typeof(NativeStringRecord));
        /// <summary>
        /// Inline fixed buffer of 257 characters. The marshaler truncates longer strings to leave
        /// room for the terminating null.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 257)]
        public string PrimaryName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 129)]
        public string SecondaryName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 129)]
        public string ShortName;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 257)]
        public string Description;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 257)]
        public string Target;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Tag;
        public int Flags;
        public IntPtr Handle = IntPtr.Zero;
    }
}
