namespace DORLATO.SimEap.AuthLibrary {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée à la consultation des codes de statut d'authentification.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed class AuthStatusCodes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AuthStatusCodes() {
        }
        
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.SimEap.AuthLibrary.AuthStatusCodes", typeof(AuthStatusCodes).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        internal static global::System.Globalization.CultureInfo GetCulture() {
            return resourceCulture;
        }
        
        internal static void SetCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        internal static byte GetRequestCode() {
            object obj = GetResourceManager().GetObject("RequestCode", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetSuccessCode() {
            object obj = GetResourceManager().GetObject("SuccessCode", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetChallengeCode() {
            object obj = GetResourceManager().GetObject("ChallengeCode", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetFailureCode() {
            object obj = GetResourceManager().GetObject("FailureCode", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetDenialCode() {
            object obj = GetResourceManager().GetObject("DenialCode", resourceCulture);
            return ((byte)(obj));
        }
    }
}
