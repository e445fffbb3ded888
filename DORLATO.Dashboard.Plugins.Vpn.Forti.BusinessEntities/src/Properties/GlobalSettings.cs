namespace DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities.Properties
{
    /// <summary>
    /// Application settings of the Forti profiles: the name of the network adapter the SSL client
    /// brings up, given to new SSL profiles.
    /// </summary>
    internal sealed class GlobalSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static GlobalSettings defaultInstance = ((GlobalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));

        public static GlobalSettings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Fortinet SSL VPN Virtual Ethernet Adapter")]
        public string AdapterName
        {
            get { return ((string)(this["AdapterName"])); }
        }
    }
}
