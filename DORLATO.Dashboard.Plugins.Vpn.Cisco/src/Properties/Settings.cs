namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Properties
{
    /// <summary>
    /// Application settings of the Cisco plug-in.
    /// </summary>
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Whether the client program this client started is ended before the disconnection runs.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool KillProcessBeforeDisconnect
        {
            get { return ((bool)(this["KillProcessBeforeDisconnect"])); }
        }
    }
}
