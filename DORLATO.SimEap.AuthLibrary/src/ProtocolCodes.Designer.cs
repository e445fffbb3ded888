namespace DORLATO.SimEap.AuthLibrary {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée à la consultation des codes du protocole.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ProtocolCodes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ProtocolCodes() {
        }
        
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.SimEap.AuthLibrary.ProtocolCodes", typeof(ProtocolCodes).Assembly);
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
        
        internal static byte GetByteValue1() {
            object obj = GetResourceManager().GetObject("ByteValue1", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetByteValue2() {
            object obj = GetResourceManager().GetObject("ByteValue2", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetByteValue3() {
            object obj = GetResourceManager().GetObject("ByteValue3", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetByteValue4() {
            object obj = GetResourceManager().GetObject("ByteValue4", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetByteValue5() {
            object obj = GetResourceManager().GetObject("ByteValue5", resourceCulture);
            return ((byte)(obj));
        }
        
        internal static byte GetByteValue6() {
            object obj = GetResourceManager().GetObject("ByteValue6", resourceCulture);
            return ((byte)(obj));
        }
    }
}
