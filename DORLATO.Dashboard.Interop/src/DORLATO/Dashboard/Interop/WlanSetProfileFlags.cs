using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// The dwFlags of WlanSetProfile: zero stores an all-user profile.
    /// </summary>
    [Flags]
    internal enum WlanSetProfileFlags : uint
    {
        AllUser = 0x00000000,

        /// <summary>WLAN_PROFILE_GROUP_POLICY.</summary>
        GroupPolicy = 0x00000001,

        /// <summary>WLAN_PROFILE_USER.</summary>
        User = 0x00000002,
    }
}
