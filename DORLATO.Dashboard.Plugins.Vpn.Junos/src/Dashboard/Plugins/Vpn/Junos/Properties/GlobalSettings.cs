namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Properties
{
    /// <summary>
    /// Application settings of the Junos plug-in: where the realm list is read (empty: the
    /// profile's own address), and how its client program is launched.
    /// </summary>
    internal sealed class GlobalSettings : global::System.Configuration.ApplicationSettingsBase
    {
        private static GlobalSettings defaultInstance = ((GlobalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));

        public static GlobalSettings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RealmUrl
        {
            get { return ((string)(this["RealmUrl"])); }
        }

        /// <summary>
        /// The client program, under %ProgramFiles%.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Juniper Networks\\Junos Pulse\\PulseLauncher.exe")]
        public string ConsoleClient
        {
            get { return ((string)(this["ConsoleClient"])); }
        }

        /// <summary>
        /// Connection arguments: address, user, password, realm.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("connect -url {0} -u {1} -p {2} -r {3}")]
        public string ConnectionArguments
        {
            get { return ((string)(this["ConnectionArguments"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("disconnect -url {0}")]
        public string DisconnectionArguments
        {
            get { return ((string)(this["DisconnectionArguments"])); }
        }
    }
}
