namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Properties
{
    /// <summary>
    /// Strongly typed access to the Resources resources (Resources.resx beside this file).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Vpn.Cisco.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string CiscoDeviceString
        {
            get { return ResourceManager.GetString("CiscoDeviceString", resourceCulture); }
        }

        public static string CiscoLogo
        {
            get { return ResourceManager.GetString("CiscoLogo", resourceCulture); }
        }

        public static string ConnectArgument
        {
            get { return ResourceManager.GetString("ConnectArgument", resourceCulture); }
        }

        public static string ConnectExecutableName
        {
            get { return ResourceManager.GetString("ConnectExecutableName", resourceCulture); }
        }

        public static string ConnectionArgumentFormat
        {
            get { return ResourceManager.GetString("ConnectionArgumentFormat", resourceCulture); }
        }

        public static string DisconnectExecutableName
        {
            get { return ResourceManager.GetString("DisconnectExecutableName", resourceCulture); }
        }

        public static string DisonnectArgument
        {
            get { return ResourceManager.GetString("DisonnectArgument", resourceCulture); }
        }

        public static string FilePattern
        {
            get { return ResourceManager.GetString("FilePattern", resourceCulture); }
        }

        public static string InstallPathConst
        {
            get { return ResourceManager.GetString("InstallPathConst", resourceCulture); }
        }

        public static string ProfileName
        {
            get { return ResourceManager.GetString("ProfileName", resourceCulture); }
        }

        public static string ProfilesPath
        {
            get { return ResourceManager.GetString("ProfilesPath", resourceCulture); }
        }

        public static string RegistryKeyName
        {
            get { return ResourceManager.GetString("RegistryKeyName", resourceCulture); }
        }

        public static string ResourceCiscoVpnClientResName
        {
            get { return ResourceManager.GetString("ResourceCiscoVpnClientResName", resourceCulture); }
        }
    }
}
