using System;
using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_CONNECTION_PARAMETERS, read by WlanConnect.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WlanConnectionParameters
    {
        public WlanConnectionMode ConnectionMode;

        /// <summary>
        /// Profile name, or the profile XML itself for a temporary profile.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string Profile;

        /// <summary>
        /// PDOT11_SSID; may be zero.
        /// </summary>
        public IntPtr Dot11Ssid;

        /// <summary>
        /// PDOT11_BSSID_LIST; may be zero.
        /// </summary>
        public IntPtr DesiredBssidList;

        /// <summary>
        /// DOT11_BSS_TYPE.
        /// </summary>
        public WlanSsidFilter Dot11BssType;

        /// <summary>
        /// WLAN_CONNECTION_* flags.
        /// </summary>
        public uint Flags;
    }
}
