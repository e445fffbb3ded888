using System.Runtime.InteropServices;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_AVAILABLE_NETWORK (628 bytes): one network that an interface sees, as
    /// WlanGetAvailableNetworkList lists them after an 8-byte header. SignalQuality runs from 0
    /// to 100; the algorithms are DOT11_AUTH_ALGORITHM and DOT11_CIPHER_ALGORITHM values.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct WlanAvailableNetwork
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string ProfileName;
        public Dot11Ssid Ssid;
        public WlanSsidFilter BssType;
        public uint NumberOfBssids;
        public bool NetworkConnectable;
        public uint NotConnectableReason;
        public uint NumberOfPhyTypes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public int[] PhyTypes;
        public bool MorePhyTypes;
        public uint SignalQuality;
        public bool SecurityEnabled;
        public int AuthAlgorithm;
        public int CipherAlgorithm;
        public uint Flags;
        public uint Reserved;
    }
}
