namespace DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class GlobalResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties.GlobalResources", typeof(GlobalResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string MobileBroadbandConnectionFriendlyName {
            get {
                return ResourceManager.GetString("MobileBroadbandConnectionFriendlyName");
            }
        }
    }
}
