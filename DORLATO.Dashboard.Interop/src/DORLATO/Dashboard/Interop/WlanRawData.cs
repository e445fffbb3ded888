using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_RAW_DATA: a size followed by that many bytes (DataBlob holds the first). A class, so a
    /// parameter of this type passes a pointer, and null passes NULL.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class WlanRawData
    {
        public uint DataSize;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] DataBlob;
    }
}
