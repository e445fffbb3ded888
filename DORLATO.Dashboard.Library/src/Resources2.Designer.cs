namespace DORLATO.Dashboard.Library {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Resources2 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources2() {
        }
        
        /// <summary>
        ///   Retourne la classe ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringResolver.GetString(-940362179), typeof(Resources2).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        /// <summary>
        ///   Retourne la culture utilisée pour les recherches de ressources.
        /// </summary>
        internal static global::System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        internal static string GetLocalizedText1() {
            return GetResourceManager().GetString(StringResolver.GetString(-940362174), resourceCulture);
        }
        
        internal static string GetLocalizedText2() {
            return GetResourceManager().GetString(StringResolver.GetString(-940362123), resourceCulture);
        }
        
        internal static string GetLocalizedText3() {
            return GetResourceManager().GetString(StringResolver.GetString(-940362140), resourceCulture);
        }
        
        internal static string GetLocalizedText4() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361836), resourceCulture);
        }
        
        internal static string GetLocalizedText5() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361794), resourceCulture);
        }
        
        internal static string GetLocalizedText6() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361821), resourceCulture);
        }
        
        internal static string GetLocalizedText7() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361771), resourceCulture);
        }
        
        internal static string GetLocalizedText8() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361732), resourceCulture);
        }
        
        internal static string GetLocalizedText9() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361753), resourceCulture);
        }
        
        internal static string GetLocalizedText10() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361967), resourceCulture);
        }
        
        internal static string GetLocalizedText11() {
            return GetResourceManager().GetString(StringResolver.GetString(-940375568), resourceCulture);
        }
        
        internal static string GetLocalizedText12() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361927), resourceCulture);
        }
        
        internal static string GetLocalizedText13() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361940), resourceCulture);
        }
        
        internal static string GetLocalizedText14() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361903), resourceCulture);
        }
        
        internal static string GetLocalizedText15() {
            return GetResourceManager().GetString(StringResolver.GetString(-940369191), resourceCulture);
        }
        
        internal static string GetLocalizedText16() {
            return GetResourceManager().GetString(StringResolver.GetString(-940361915), resourceCulture);
        }
        
        internal static string GetLocalizedText17() {
            return GetResourceManager().GetString(StringResolver.GetString(-940369642), resourceCulture);
        }
    }
}
