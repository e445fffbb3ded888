using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// The WLAN_AVAILABLE_NETWORK_INCLUDE_* flags of WlanGetAvailableNetworkList.
    /// </summary>
    [Flags]
    internal enum WlanAvailableNetworkListOptions : uint
    {
        None = 0x00000000,
        IncludeAllAdhocProfiles = 0x00000001,
        IncludeAllManualHiddenProfiles = 0x00000002,
    }
}
