namespace DORLATO.Dashboard.Plugins.Mobile.Zte.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Mobile.Zte.Properties.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string WINDOWS_INTERNAL_CONNECTION_COMPONENT_CLEAN_NAME {
            get {
                return ResourceManager.GetString("WINDOWS_INTERNAL_CONNECTION_COMPONENT_CLEAN_NAME");
            }
        }
    }
}
