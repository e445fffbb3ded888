namespace DORLATO.Dashboard.Interop {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ResourceText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceText() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(ResourceKeyResolver.Resolve(-778108312), typeof(ResourceText).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        internal static global::System.Globalization.CultureInfo GetCulture() {
            return resourceCulture;
        }
        
        internal static void SetCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        internal static string GetMessage01() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108346), resourceCulture);
        }
        
        internal static string GetMessage02() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108326), resourceCulture);
        }
        
        internal static string GetMessage03() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108254), resourceCulture);
        }
        
        internal static string GetMessage04() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108236), resourceCulture);
        }
        
        internal static string GetMessage05() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108273), resourceCulture);
        }
        
        internal static string GetMessage06() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108285), resourceCulture);
        }
        
        internal static string GetMessage07() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108270), resourceCulture);
        }
        
        internal static string GetMessage08() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108191), resourceCulture);
        }
        
        internal static string GetMessage09() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108216), resourceCulture);
        }
        
        internal static string GetMessage10() {
            return GetResourceManager().GetString(ResourceKeyResolver.Resolve(-778108201), resourceCulture);
        }
    }
}
