/*
 * Interface states as native code reports them; WifiHelper asks for the current connection only of
 * interfaces in Connected (1).
 */
namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// WLAN_INTERFACE_STATE.
    /// </summary>
    internal enum WlanInterfaceState
    {
        NotReady = 0,
        Connected = 1,
        AdHocNetworkFormed = 2,
        Disconnecting = 3,
        Disconnected = 4,
        Associating = 5,
        Discovering = 6,
        Authenticating = 7,
    }
}
