namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASCONNSTATE: the steps of a RAS connection, as RasDial reports them to its callback and
    /// RasGetConnectStatus returns them. The paused states (from 0x1000) wait for the caller; the
    /// done states (from 0x2000) end dialing.
    /// </summary>
    internal enum RasStateChangeInfo
    {
        OpenPort = 0,
        PortOpened,
        ConnectDevice,
        DeviceConnected,
        AllDevicesConnected,
        Authenticate,
        AuthNotify,
        AuthRetry,
        AuthCallback,
        AuthChangePassword,
        AuthProject,
        AuthLinkSpeed,
        AuthAck,
        ReAuthenticate,
        Authenticated,
        PrepareForCallback,
        WaitForModemReset,
        WaitForCallback,
        Projected,
        StartAuthentication,
        CallbackComplete,
        LogonNetwork,
        SubEntryConnected,
        SubEntryDisconnected,
        ApplySettings,
        Interactive = 0x1000,
        RetryAuthentication,
        CallbackSetByCaller,
        PasswordExpired,
        InvokeEapUI,
        Connected = 0x2000,
        Disconnected,
    }
}
