/*
 * Declares the version.dll calls for reading a version resource: size it, fill a byte buffer with
 * it, then query values inside that buffer as a string or as a raw 16-bit pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace DORLATO.DashBoard.VersionVerifier
{
    static class VersionInterop 
    {
        [DllImport("version.dll", EntryPoint="GetFileVersionInfo")]
        public static extern bool GetFileVersionInfo(String sFileName, Int32 handle, Int32 size, Byte[] infoBuffer);

        /// <summary>
        /// Gives the buffer size to allocate for GetFileVersionInfo; zero means the resource could
        /// not be read.
        /// </summary>
        [DllImport("version.dll", EntryPoint="GetFileVersionInfoSize")]
        public static extern Int32 GetFileVersionInfoSize(String sFileName, out Int32 handle);

        /// <summary>
        /// With no CharSet given, strings travel as ANSI, which is why the result is read back with
        /// PtrToStringAnsi.
        /// </summary>
        [DllImport("version.dll", EntryPoint="VerQueryValue")]
        public static extern Boolean VerQueryValue(Byte[] pBlock, String pSubBlock, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(VersionStringMarshaler))] out String pValue, out UInt32 len);

        /// <summary>
        /// Reads the ANSI string that points into the caller's version buffer and leaves that memory alone.
        /// </summary>
        private sealed class VersionStringMarshaler : ICustomMarshaler
        {
            private static readonly VersionStringMarshaler instance = new VersionStringMarshaler();
            /// <summary>
            /// The runtime calls this factory for the marshaler, and one stateless instance serves
            /// every call.
            /// </summary>
            public static ICustomMarshaler GetInstance(string cookie) { return instance; }
            public object MarshalNativeToManaged(IntPtr pNativeData) { return Marshal.PtrToStringAnsi(pNativeData); }
            public IntPtr MarshalManagedToNative(object managedObj) { return IntPtr.Zero; }
            public void CleanUpNativeData(IntPtr pNativeData) { }
            public void CleanUpManagedData(object managedObj) { }
            public int GetNativeDataSize() { return -1; }
        }

        /// <summary>
        /// The pointer addresses pBlock's own bytes rather than a copy.
        /// </summary>
        [DllImport("version.dll", EntryPoint="VerQueryValue")]
        public unsafe static extern Boolean VerQueryValue(Byte[] pBlock, String pSubBlock, out Int16* pValue, out UInt32 len);
    }
}
