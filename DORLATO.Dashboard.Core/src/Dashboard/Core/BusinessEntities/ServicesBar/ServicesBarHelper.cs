/*
 * Two enums for service bar items: the style code of an item, and the kind of command it runs,
 * such as navigating or showing TV or the SMS inbox.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities.ServicesBar
{
    /// <summary>
    /// Selection styles codes
    /// </summary>
    public enum ServicesBarItemStyle
    {
        Navigation,
        Billing,
        Sms,
        Hotspots,
        TV,
        Mails,
        SecurityPack,
    }

    public enum ServicesBarItemCommandType
    {
        Navigate,
        NavigateTrack,
        ShowTV,
        LaunchOrNavigate,
        ShowSmsInbox,
    }
}
