namespace DORLATO.SimEap.AuthLibrary {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée à la consultation des valeurs binaires et numériques.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ValueResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ValueResources() {
        }
        
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.SimEap.AuthLibrary.ValueResources", typeof(ValueResources).Assembly);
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
        
        internal static byte[] GetBinaryValue() {
            object obj = GetResourceManager().GetObject("BinaryValue", resourceCulture);
            return ((byte[])(obj));
        }
        
        internal static short GetShortValue1() {
            object obj = GetResourceManager().GetObject("ShortValue1", resourceCulture);
            return ((short)(obj));
        }
        
        internal static short GetShortValue2() {
            object obj = GetResourceManager().GetObject("ShortValue2", resourceCulture);
            return ((short)(obj));
        }
        
        internal static short GetShortValue3() {
            object obj = GetResourceManager().GetObject("ShortValue3", resourceCulture);
            return ((short)(obj));
        }
        
        internal static short GetShortValue4() {
            object obj = GetResourceManager().GetObject("ShortValue4", resourceCulture);
            return ((short)(obj));
        }
    }
}
