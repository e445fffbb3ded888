namespace DORLATO.Dashboard.Resources.Interop {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ErrorMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ErrorMessages() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Interop.ErrorMessages", typeof(ErrorMessages).Assembly);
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
        
        public static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        public static string RadioOffCannotOpen {
            get {
                return ResourceManager.GetString("RadioOffCannotOpen", resourceCulture);
            }
        }
        
        public static string ApplicationFileNameNotResolved {
            get {
                return ResourceManager.GetString("ApplicationFileNameNotResolved", resourceCulture);
            }
        }
        
        public static string FileOutsideRootDirectory {
            get {
                return ResourceManager.GetString("FileOutsideRootDirectory", resourceCulture);
            }
        }
        
        public static string FilesDownloadFailed {
            get {
                return ResourceManager.GetString("FilesDownloadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une ressource localisée du type Int64.
        /// </summary>
        public static long ImsiSecret {
            get {
                object obj = ResourceManager.GetObject("ImsiSecret", resourceCulture);
                return ((long)(obj));
            }
        }
        
        public static string OperatorsSearchNotSupported {
            get {
                return ResourceManager.GetString("OperatorsSearchNotSupported", resourceCulture);
            }
        }
        
        public static string TimeoutException {
            get {
                return ResourceManager.GetString("TimeoutException", resourceCulture);
            }
        }
        
        public static string UntrustedApplication {
            get {
                return ResourceManager.GetString("UntrustedApplication", resourceCulture);
            }
        }
    }
}
