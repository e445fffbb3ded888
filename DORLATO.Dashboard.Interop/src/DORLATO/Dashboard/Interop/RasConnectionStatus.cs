using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASCONNSTATUS: the current state of a connection and the error that ended it, if any.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
    internal struct RasConnectionStatus
    {
        public int Size;
        public RasStateChangeInfo State;
        public uint Error;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)]
        public string DeviceType;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string PhoneNumber;
    }
}
