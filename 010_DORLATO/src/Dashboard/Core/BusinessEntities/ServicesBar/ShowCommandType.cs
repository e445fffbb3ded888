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
        Vpn
    }
}
