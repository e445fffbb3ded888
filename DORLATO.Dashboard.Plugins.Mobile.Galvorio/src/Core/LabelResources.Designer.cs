namespace Core {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed class LabelResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LabelResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringLookup.DecodeString(1767627406), typeof(LabelResources).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        internal static global::System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classes de ressource fortement typée.
        /// </summary>
        internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        private static string GetText(int key) {
            return GetResourceManager().GetString(StringLookup.DecodeString(key), resourceCulture);
        }
        
        internal static string LabelText001() { return GetText(1767621730); }
        internal static string LabelText002() { return GetText(1767627607); }
        internal static string LabelText003() { return GetText(1767627624); }
        internal static string LabelText004() { return GetText(1767627617); }
        internal static string LabelText005() { return GetText(1767627642); }
        internal static string LabelText006() { return GetText(1767627635); }
        internal static string LabelText007() { return GetText(1767627524); }
        internal static string LabelText008() { return GetText(1767627550); }
        internal static string LabelText009() { return GetText(1767627543); }
        internal static string LabelText010() { return GetText(1767621691); }
        internal static string LabelText011() { return GetText(1767621782); }
        internal static string LabelText012() { return GetText(1767621754); }
        internal static string LabelText013() { return GetText(1767627560); }
        internal static string LabelText014() { return GetText(1767627553); }
        internal static string LabelText015() { return GetText(1767627578); }
        internal static string LabelText016() { return GetText(1767627571); }
        internal static string LabelText017() { return GetText(1767627716); }
        internal static string LabelText018() { return GetText(1767627741); }
        internal static string LabelText019() { return GetText(1767627734); }
        internal static string LabelText020() { return GetText(1767627759); }
        internal static string LabelText021() { return GetText(1767621746); }
        internal static string LabelText022() { return GetText(1767627744); }
        internal static string LabelText023() { return GetText(1767627769); }
        internal static string LabelText024() { return GetText(1767627762); }
        internal static string LabelText025() { return GetText(1767627659); }
        internal static string LabelText026() { return GetText(1767627676); }
        internal static string LabelText027() { return GetText(1767627669); }
        internal static string LabelText028() { return GetText(1767627694); }
        internal static string LabelText029() { return GetText(1767627687); }
        internal static string LabelText030() { return GetText(1767627704); }
        internal static string LabelText031() { return GetText(1767627697); }
        internal static string LabelText032() { return GetText(1767621642); }
        internal static string LabelText033() { return GetText(1767627850); }
        internal static string LabelText034() { return GetText(1767627843); }
        internal static string LabelText035() { return GetText(1767627862); }
        internal static string LabelText036() { return GetText(1767627881); }
        internal static string LabelText037() { return GetText(1767621634); }
        internal static string LabelText038() { return GetText(1767621659); }
        internal static string LabelText039() { return GetText(1767621651); }
        internal static string LabelText040() { return GetText(1767621738); }
        internal static string LabelText041() { return GetText(1767621675); }
        internal static string LabelText042() { return GetText(1767621667); }
    }
}
