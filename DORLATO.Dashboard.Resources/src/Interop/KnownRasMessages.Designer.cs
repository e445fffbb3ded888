namespace DORLATO.Dashboard.Resources.Interop {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class KnownRasMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal KnownRasMessages() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Interop.KnownRasMessages", typeof(KnownRasMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressource à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string HardwareFailure_692 {
            get {
                return ResourceManager.GetString("HardwareFailure_692", resourceCulture);
            }
        }
        
        public static string NoDialTone_680 {
            get {
                return ResourceManager.GetString("NoDialTone_680", resourceCulture);
            }
        }
        
        public static string NoProtocol_720 {
            get {
                return ResourceManager.GetString("NoProtocol_720", resourceCulture);
            }
        }
        
        public static string PortAlreadyInUse_633 {
            get {
                return ResourceManager.GetString("PortAlreadyInUse_633", resourceCulture);
            }
        }
        
        public static string PortIsDisconnected_619 {
            get {
                return ResourceManager.GetString("PortIsDisconnected_619", resourceCulture);
            }
        }
        
        public static string PortNotOpened_618 {
            get {
                return ResourceManager.GetString("PortNotOpened_618", resourceCulture);
            }
        }
        
        public static string PortWasDisconnected_628 {
            get {
                return ResourceManager.GetString("PortWasDisconnected_628", resourceCulture);
            }
        }
        
        public static string PppLinkTerminated_734 {
            get {
                return ResourceManager.GetString("PppLinkTerminated_734", resourceCulture);
            }
        }
    }
}
