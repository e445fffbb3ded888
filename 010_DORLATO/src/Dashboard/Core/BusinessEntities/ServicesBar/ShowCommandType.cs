namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    /// <summary>
    /// The element a Show command brings up.
    /// </summary>
    public enum ShowCommandType
    {
        SmsInbox,
        WriteSms,
        Balance,
        Settings,
        Vpn,
        // Pages that the Light view opens in their own window.
        BandSelection,
        DataUsage,

        // The names that the Full and Light views use.
        Inbox = SmsInbox,
        SmsWrite = WriteSms,
        Solde = Balance,
        Configuration = Settings,
        VpnConnect = Vpn
    }
}
