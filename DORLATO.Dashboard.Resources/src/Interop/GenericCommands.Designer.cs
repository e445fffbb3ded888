namespace DORLATO.Dashboard.Resources.Interop {
    
    
    /// <summary>
    ///   The AT command parts that the device plug-ins put together.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class GenericCommands {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal GenericCommands() {
        }
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Interop.GenericCommands", typeof(GenericCommands).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   The prefix of the vendor's extended commands.
        /// </summary>
        public static string ViaportExtendedCommandPrefix {
            get {
                return ResourceManager.GetString("ViaportExtendedCommandPrefix");
            }
        }
    }
}
