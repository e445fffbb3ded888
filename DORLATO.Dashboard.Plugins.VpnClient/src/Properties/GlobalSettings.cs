namespace DORLATO.Dashboard.Plugins.VpnClient.Properties
{
    /// <summary>
    /// Application settings of the VPN plug-in: whether the tab and the basic client are offered,
    /// and the delays of the launcher and of the automatic connection.
    /// </summary>
    internal sealed class GlobalSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static GlobalSettings defaultInstance = ((GlobalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));

        public static GlobalSettings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsEnabled
        {
            get { return ((bool)(this["IsEnabled"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsBasicClientEnabled
        {
            get { return ((bool)(this["IsBasicClientEnabled"])); }
        }

        /// <summary>
        /// How long a launched client program is waited for when its launch file says to wait.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:01:00")]
        public global::System.TimeSpan WaitForExitTimeout
        {
            get { return ((global::System.TimeSpan)(this["WaitForExitTimeout"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:30")]
        public global::System.TimeSpan ManualConnectionsThreshold
        {
            get { return ((global::System.TimeSpan)(this["ManualConnectionsThreshold"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        public global::System.TimeSpan AutoConnectAvoidQuickChanges
        {
            get { return ((global::System.TimeSpan)(this["AutoConnectAvoidQuickChanges"])); }
        }
    }

    /// <summary>
    /// The operators the VPN clients are offered to.
    /// </summary>
    internal sealed class FeaturesOperators : global::System.Configuration.ApplicationSettingsBase
    {
        private static FeaturesOperators defaultInstance = ((FeaturesOperators)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new FeaturesOperators())));

        public static FeaturesOperators Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(Constants.Dorlato)]
        public string DORLATO
        {
            get { return ((string)(this["DORLATO"])); }
        }
    }

    /// <summary>
    /// The key of a VPN client's name in its plug-in's resource file.
    /// </summary>
    internal sealed class Vpn : global::System.Configuration.ApplicationSettingsBase
    {
        private static Vpn defaultInstance = ((Vpn)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Vpn())));

        public static Vpn Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("FriendlyName")]
        public string FriendlyNameKey
        {
            get { return ((string)(this["FriendlyNameKey"])); }
        }
    }

    /// <summary>
    /// Names under which the plug-in's resources are registered for translation.
    /// </summary>
    public static class ResourceFiles
    {
        public const string VpnClient = "VpnClientRes";
    }
}
