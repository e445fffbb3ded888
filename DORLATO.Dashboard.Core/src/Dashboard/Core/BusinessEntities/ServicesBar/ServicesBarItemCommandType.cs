namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    /// <summary>
    /// What a services bar command does; its Parameter follows from it. ShowSmsInbox is an alias
    /// for Show and has the same value, so the two cannot be told apart at run time.
    /// </summary>
    public enum ServicesBarItemCommandType
    {
        Navigate,
        ManageVpn,
        Show,
        ShowSmsInbox = Show,
        // The names the services-bar command converter uses.
        Link = Navigate,
        Vpn = ManageVpn,
    }
}
