/*
 * Mode values for a WLAN connect call; WifiHelper uses Profile, which connects by saved profile
 * name.
 */
namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_CONNECTION_MODE.
    /// </summary>
    internal enum WlanConnectionMode
    {
        Profile = 0,
        TemporaryProfile = 1,
        DiscoverySecure = 2,
        DiscoveryUnsecure = 3,
        Auto = 4,
        Invalid = 5,
    }
}
