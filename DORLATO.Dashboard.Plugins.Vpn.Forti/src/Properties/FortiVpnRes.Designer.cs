namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Properties
{
    /// <summary>
    /// Strongly typed access to the FortiVpnRes resources (FortiVpnRes.resx beside this file).
    /// </summary>
    internal class FortiVpnRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal FortiVpnRes()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Vpn.Forti.Properties.FortiVpnRes", typeof(FortiVpnRes).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string FriendlyName
        {
            get { return ResourceManager.GetString("FriendlyName", resourceCulture); }
        }

        public static string SslFriendlyName
        {
            get { return ResourceManager.GetString("SslFriendlyName", resourceCulture); }
        }
    }
}
