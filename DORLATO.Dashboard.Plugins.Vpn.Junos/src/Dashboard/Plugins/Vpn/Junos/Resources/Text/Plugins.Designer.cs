namespace DORLATO.Dashboard.Plugins.Vpn.Junos.Resources.Text
{
    /// <summary>
    /// Strongly typed access to the Plugins resources (Plugins.resx beside this file).
    /// </summary>
    internal class Plugins
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Plugins()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Vpn.Junos.Resources.Text.Plugins", typeof(Plugins).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The resources registered for translation under ResourceFileName.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourcesNamespace
        {
            get { return ResourceManager; }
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

        public static string JunosVpnEditorTemplatePlugin_FriendlyName
        {
            get { return ResourceManager.GetString("JunosVpnEditorTemplatePlugin_FriendlyName", resourceCulture); }
        }

        public static string JunosVpnPlugin_FriendlyName
        {
            get { return ResourceManager.GetString("JunosVpnPlugin_FriendlyName", resourceCulture); }
        }

        public static string JunosVpnReaderTemplatePlugin_FriendlyName
        {
            get { return ResourceManager.GetString("JunosVpnReaderTemplatePlugin_FriendlyName", resourceCulture); }
        }

        public static string ResourceFileName
        {
            get { return ResourceManager.GetString("ResourceFileName", resourceCulture); }
        }
    }
}
