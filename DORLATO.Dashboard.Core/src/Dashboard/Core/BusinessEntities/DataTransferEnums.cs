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
        WPA2_PSK = 0x00000020,

        // The names that the Wi-Fi profile mapper of Interop uses.
        SharedKey = Shared,
        WpaEnterprise = WPA,
        WpaPersonal = WPA_PSK,
        Wpa2Enterprise = WPA2,
        Wpa2Personal = WPA2_PSK,
        // The names that the client's Wi-Fi key rule uses.
        None = Open,
        WpaPreSharedKey = WPA_PSK,
        Wpa2PreSharedKey = WPA2_PSK,
        // The names that the client's profile editor uses.
        Wpa = WPA,
        WpaPsk = WPA_PSK,
        Wpa2Psk = WPA2_PSK,
        Wpa2Eap = WPA2,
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
        AES = 0x00000004,
        // WEP with a 40-bit or a 104-bit key, as the Wi-Fi profile mapper of Interop names them.
        WEP40 = 0x00000008,
        WEP104 = 0x00000010,
        Wep40Enabled = WEP40,
        Wep = WEP,
        Tkip = TKIP,
        Aes = AES,
    };
}
