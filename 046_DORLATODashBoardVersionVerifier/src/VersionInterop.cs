using System;
using System.Runtime.InteropServices;

namespace DORLATO.DashBoard.VersionVerifier
{
    static class VersionInterop 
    {
        /// <summary>
        /// Native Win32 version API; strings marshal as ANSI by default here.
        /// </summary>
        [DllImport("version.dll", EntryPoint="GetFileVersionInfo")]
        public static extern bool GetFileVersionInfo(String sFileName, Int32 handle, Int32 size, Byte[] infoBuffer);

        [DllImport("version.dll", EntryPoint="GetFileVersionInfoSize")]
        public static extern Int32 GetFileVersionInfoSize(String sFileName, out Int32 handle);

        [DllImport("version.dll", EntryPoint="VerQueryValue")]
        public static extern Boolean VerQueryValue(Byte[] pBlock, String pSubBlock, out String pValue, out UInt32 len);

        /// <summary>
        /// Same entry point as above, but the value comes back as a raw pointer, which needs an
        /// unsafe build.
        /// </summary>
        [DllImport("version.dll", EntryPoint="VerQueryValue")]
        public unsafe static extern Boolean VerQueryValue(Byte[] pBlock, String pSubBlock, out Int16* pValue, out UInt32 len);
    }
}
