namespace DORLATO.SimEap.AuthLibrary {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée à la consultation des messages.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed class MessageStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MessageStrings() {
        }
        
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.SimEap.AuthLibrary.MessageStrings", typeof(MessageStrings).Assembly);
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
        
        internal static string GetMessageText1() {
            return GetResourceManager().GetString("MessageText1", resourceCulture);
        }
        
        internal static string GetMessageText2() {
            return GetResourceManager().GetString("MessageText2", resourceCulture);
        }
        
        internal static string GetMessageText3() {
            return GetResourceManager().GetString("MessageText3", resourceCulture);
        }
        
        internal static byte[] GetMessageBytes() {
            object obj = GetResourceManager().GetObject("MessageBytes", resourceCulture);
            return ((byte[])(obj));
        }
        
        internal static string GetMessageText4() {
            return GetResourceManager().GetString("MessageText4", resourceCulture);
        }
        
        internal static string GetMessageText5() {
            return GetResourceManager().GetString("MessageText5", resourceCulture);
        }
        
        internal static string GetMessageText6() {
            return GetResourceManager().GetString("MessageText6", resourceCulture);
        }
    }
}
