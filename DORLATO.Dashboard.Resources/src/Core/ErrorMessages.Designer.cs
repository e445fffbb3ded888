namespace DORLATO.Dashboard.Resources.Core {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Core.ErrorMessages", typeof(ErrorMessages).Assembly);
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
        
        public static string EmptyStack {
            get {
                return ResourceManager.GetString("EmptyStack", resourceCulture);
            }
        }
        
        public static string GenericError {
            get {
                return ResourceManager.GetString("GenericError", resourceCulture);
            }
        }
        
        public static string GenericErrorWithInfo {
            get {
                return ResourceManager.GetString("GenericErrorWithInfo", resourceCulture);
            }
        }
        
        public static string RasErrorBadAPN {
            get {
                return ResourceManager.GetString("RasErrorBadAPN", resourceCulture);
            }
        }
        
        public static string RasErrorNotEnoughCredit {
            get {
                return ResourceManager.GetString("RasErrorNotEnoughCredit", resourceCulture);
            }
        }
        
        public static string SerialPortError {
            get {
                return ResourceManager.GetString("SerialPortError", resourceCulture);
            }
        }
        
        public static string SerialPortOpeningError {
            get {
                return ResourceManager.GetString("SerialPortOpeningError", resourceCulture);
            }
        }
        
        public static string SerialPortOpeningErrorEx {
            get {
                return ResourceManager.GetString("SerialPortOpeningErrorEx", resourceCulture);
            }
        }
        
        public static string SeveralErrorsOccured {
            get {
                return ResourceManager.GetString("SeveralErrorsOccured", resourceCulture);
            }
        }
        
        public static string SimCommandErrorNoReply {
            get {
                return ResourceManager.GetString("SimCommandErrorNoReply", resourceCulture);
            }
        }
        
        public static string SimCommandErrorWithReply {
            get {
                return ResourceManager.GetString("SimCommandErrorWithReply", resourceCulture);
            }
        }
        
        public static string SimFailureError {
            get {
                return ResourceManager.GetString("SimFailureError", resourceCulture);
            }
        }
        
        public static string SimIncorrectPin {
            get {
                return ResourceManager.GetString("SimIncorrectPin", resourceCulture);
            }
        }
        
        public static string SimPinRequired {
            get {
                return ResourceManager.GetString("SimPinRequired", resourceCulture);
            }
        }
        
        public static string SimPukRequired {
            get {
                return ResourceManager.GetString("SimPukRequired", resourceCulture);
            }
        }
        
        public static string SimSmsSendingFailed {
            get {
                return ResourceManager.GetString("SimSmsSendingFailed", resourceCulture);
            }
        }
        
        public static string SimUnknownCommandError {
            get {
                return ResourceManager.GetString("SimUnknownCommandError", resourceCulture);
            }
        }
        
        public static string UpdateFailed {
            get {
                return ResourceManager.GetString("UpdateFailed", resourceCulture);
            }
        }
    }
}
