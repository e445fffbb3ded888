namespace DORLATO {
    /// <summary>
    ///   Une classe de ressource fortement typée pour la recherche des chaînes localisées, etc.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ConfigStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ConfigStrings() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DORLATO.ConfigStrings", typeof(ConfigStrings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string DisconnectionArguments {
            get {
                return ResourceManager.GetString("DisconnectionArguments", resourceCulture);
            }
        }

        internal static string ExcludedDevices {
            get {
                return ResourceManager.GetString("ExcludedDevices", resourceCulture);
            }
        }

        internal static string FormatJuniperArg {
            get {
                return ResourceManager.GetString("FormatJuniperArg", resourceCulture);
            }
        }

        internal static string JuniperClientExe {
            get {
                return ResourceManager.GetString("JuniperClientExe", resourceCulture);
            }
        }

        internal static string JuniperVirtualExe {
            get {
                return ResourceManager.GetString("JuniperVirtualExe", resourceCulture);
            }
        }

        internal static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }

        internal static string RegistryInstallKey {
            get {
                return ResourceManager.GetString("RegistryInstallKey", resourceCulture);
            }
        }

        internal static string RegistryJuniperInstallPath {
            get {
                return ResourceManager.GetString("RegistryJuniperInstallPath", resourceCulture);
            }
        }

        internal static string ResourceFileName {
            get {
                return ResourceManager.GetString("ResourceFileName", resourceCulture);
            }
        }
    }
}
