namespace DORLATO {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class LocalizedStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizedStrings() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.LocalizedStrings", typeof(LocalizedStrings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string PluginFriendlyName {
            get { return ResourceManager.GetString("PluginFriendlyName", resourceCulture); }
        }

        internal static string DashboardRootKey {
            get { return ResourceManager.GetString("DashboardRootKey", resourceCulture); }
        }

        internal static string BearerValueName {
            get { return ResourceManager.GetString("BearerValueName", resourceCulture); }
        }
    }
}
