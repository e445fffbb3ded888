namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    /// <summary>
    /// Values are positional; SwitchStyle and Refresh follow the service styles.
    /// </summary>
    public enum ServicesBarItemStyle
    {
        MyAccount,
        Navigation,
        Billing,
        Sms,
        Hotspots,
        TV,
        Mails,
        SecurityPack,
        Directory,
        InstantMessaging,
        VideoService,
        SocialNetwork,
        SearchEngine,
        Vpn,
        Balance,
        Settings,

        SwitchStyle,

        Refresh,

        /// <summary>
        /// Names used by the services bar service for the styles above.
        /// </summary>
        Account = MyAccount,
        Credit = Balance,
        Find = Hotspots,
        ServicesTV = TV,
        VpnConnection = Vpn,
        // The style of a link the user adds in the services-bar editor.
        Normal = Navigation
    }
}
