using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_INTERFACE_INFO: one wireless interface as WlanEnumInterfaces lists it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanInterfaceInfo
    {
        public Guid InterfaceGuid;

        /// <summary>
        /// WCHAR strInterfaceDescription[WLAN_MAX_NAME_LENGTH], 256 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string InterfaceDescription;

        public WlanInterfaceState State;
    }
}
