namespace DORLATO.Dashboard.Plugins.Mobile.Zte.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Mobile.Zte.Properties.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string MFXXX_PLUGIN_NAME {
            get {
                return ResourceManager.GetString("MFXXX_PLUGIN_NAME");
            }
        }
        
        internal static string ZTE_PLUGIN_VENDORID {
            get {
                return ResourceManager.GetString("ZTE_PLUGIN_VENDORID");
            }
        }
    }
}
