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

        // The names that the Full and Light views use.
        BandSelection = Settings,
        DataUsage = Balance,
        Inbox = SmsInbox,
        SmsWrite = WriteSms,
        Solde = Balance,
        Configuration = Settings,
        VpnConnect = Vpn
    }
}
