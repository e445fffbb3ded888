namespace DORLATO.SimEap.AuthLibrary {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée à la consultation des messages d'erreur.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ExceptionMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ExceptionMessages() {
        }
        
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.SimEap.AuthLibrary.ExceptionMessages", typeof(ExceptionMessages).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        internal static string GetInvalidEapPacket() {
            return GetResourceManager().GetString("InvalidEapPacket", resourceCulture);
        }
        
        internal static string GetSimAlreadyUsedByOthers() {
            return GetResourceManager().GetString("SimAlreadyUsedByOthers", resourceCulture);
        }
        
        internal static string GetServerNotConfigured() {
            return GetResourceManager().GetString("ServerNotConfigured", resourceCulture);
        }
        
        internal static string GetSimError() {
            return GetResourceManager().GetString("SimError", resourceCulture);
        }
    }
}
