namespace DORLATO {
    /// <summary>
    ///   Une classe de ressource fortement typée pour la recherche des chaînes localisées, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ErrorMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ErrorMessages() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.ErrorMessages", typeof(ErrorMessages).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string InvalidUrl {
            get {
                return ResourceManager.GetString("InvalidUrl", resourceCulture);
            }
        }

        internal static string NoValidInstall {
            get {
                return ResourceManager.GetString("NoValidInstall", resourceCulture);
            }
        }

        internal static string NoValidUrl {
            get {
                return ResourceManager.GetString("NoValidUrl", resourceCulture);
            }
        }
    }
}
