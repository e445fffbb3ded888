namespace DORLATO.SimEap.AuthLibrary {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée à la consultation des codes d'erreur EAP.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class EapErrorCodes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal EapErrorCodes() {
        }
        
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.SimEap.AuthLibrary.EapErrorCodes", typeof(EapErrorCodes).Assembly);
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
        
        internal static byte GetErrorCode1() {
            object obj = GetResourceManager().GetObject("ErrorCode1", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetErrorCode2() {
            object obj = GetResourceManager().GetObject("ErrorCode2", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetErrorCode3() {
            object obj = GetResourceManager().GetObject("ErrorCode3", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetErrorCode4() {
            object obj = GetResourceManager().GetObject("ErrorCode4", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetErrorCode5() {
            object obj = GetResourceManager().GetObject("ErrorCode5", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetErrorCode6() {
            object obj = GetResourceManager().GetObject("ErrorCode6", resourceCulture);
            return ((byte)(obj));
        }
    }
}
