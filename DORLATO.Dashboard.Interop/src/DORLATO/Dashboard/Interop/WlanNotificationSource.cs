/*
 * Bit flags picking notification sources; All (0xFFFF) covers every listed bit, and ACM | MSM, for
 * example, is 0x18.
 */
using System;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// The WLAN_NOTIFICATION_SOURCE_* values.
    /// </summary>
    [Flags]
    internal enum WlanNotificationSource : uint
    {
        None = 0x00000000,
        OneX = 0x00000004,
        ACM = 0x00000008,
        MSM = 0x00000010,
        Security = 0x00000020,
        IHV = 0x00000040,
        HNWK = 0x00000080,
        All = 0x0000FFFF,
    }
}
