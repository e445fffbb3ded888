using System;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Flags with one bit per algorithm, so several can be combined in one value.
    /// </summary>
    [Flags]
    public enum WifiAuthenticationAlgorithm : int
    {
        Open = 0x00000001,
        Shared = 0x00000002,
        WPA = 0x00000004,
        WPA_PSK = 0x00000008,
        WPA2 = 0x00000010,
        WPA2_PSK = 0x00000020
    }

    /// <summary>
    /// None is zero, so a HasFlag(None) test is true for every value.
    /// </summary>
    [Flags]
    public enum WifiCipherAlgorithm : uint
    {
        None = 0x00000000,
        WEP = 0x00000001,
        TKIP = 0x00000002,
        AES = 0x00000004
    };
}
