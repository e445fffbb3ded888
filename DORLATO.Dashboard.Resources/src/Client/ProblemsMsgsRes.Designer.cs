namespace DORLATO.Dashboard.Resources.Client {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ProblemsMsgsRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ProblemsMsgsRes() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Client.ProblemsMsgsRes", typeof(ProblemsMsgsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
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
        
        public static string CM_PROB_BIOS_TABLE {
            get {
                return ResourceManager.GetString("CM_PROB_BIOS_TABLE", resourceCulture);
            }
        }
        
        public static string CM_PROB_BOOT_CONFIG_CONFLICT {
            get {
                return ResourceManager.GetString("CM_PROB_BOOT_CONFIG_CONFLICT", resourceCulture);
            }
        }
        
        public static string CM_PROB_CANT_SHARE_IRQ {
            get {
                return ResourceManager.GetString("CM_PROB_CANT_SHARE_IRQ", resourceCulture);
            }
        }
        
        public static string CM_PROB_DEVICE_NOT_THERE {
            get {
                return ResourceManager.GetString("CM_PROB_DEVICE_NOT_THERE", resourceCulture);
            }
        }
        
        public static string CM_PROB_DEVLOADER_FAILED {
            get {
                return ResourceManager.GetString("CM_PROB_DEVLOADER_FAILED", resourceCulture);
            }
        }
        
        public static string CM_PROB_DEVLOADER_NOT_FOUND {
            get {
                return ResourceManager.GetString("CM_PROB_DEVLOADER_NOT_FOUND", resourceCulture);
            }
        }
        
        public static string CM_PROB_DEVLOADER_NOT_READY {
            get {
                return ResourceManager.GetString("CM_PROB_DEVLOADER_NOT_READY", resourceCulture);
            }
        }
        
        public static string CM_PROB_DISABLED {
            get {
                return ResourceManager.GetString("CM_PROB_DISABLED", resourceCulture);
            }
        }
        
        public static string CM_PROB_DISABLED_SERVICE {
            get {
                return ResourceManager.GetString("CM_PROB_DISABLED_SERVICE", resourceCulture);
            }
        }
        
        public static string CM_PROB_DRIVER_BLOCKED {
            get {
                return ResourceManager.GetString("CM_PROB_DRIVER_BLOCKED", resourceCulture);
            }
        }
        
        public static string CM_PROB_DRIVER_FAILED_LOAD {
            get {
                return ResourceManager.GetString("CM_PROB_DRIVER_FAILED_LOAD", resourceCulture);
            }
        }
        
        public static string CM_PROB_DRIVER_FAILED_PRIOR_UNLOAD {
            get {
                return ResourceManager.GetString("CM_PROB_DRIVER_FAILED_PRIOR_UNLOAD", resourceCulture);
            }
        }
        
        public static string CM_PROB_DRIVER_SERVICE_KEY_INVALID {
            get {
                return ResourceManager.GetString("CM_PROB_DRIVER_SERVICE_KEY_INVALID", resourceCulture);
            }
        }
        
        public static string CM_PROB_DUPLICATE_DEVICE {
            get {
                return ResourceManager.GetString("CM_PROB_DUPLICATE_DEVICE", resourceCulture);
            }
        }
        
        public static string CM_PROB_ENTRY_IS_WRONG_TYPE {
            get {
                return ResourceManager.GetString("CM_PROB_ENTRY_IS_WRONG_TYPE", resourceCulture);
            }
        }
        
        public static string CM_PROB_FAILED_ADD {
            get {
                return ResourceManager.GetString("CM_PROB_FAILED_ADD", resourceCulture);
            }
        }
        
        public static string CM_PROB_FAILED_DRIVER_ENTRY {
            get {
                return ResourceManager.GetString("CM_PROB_FAILED_DRIVER_ENTRY", resourceCulture);
            }
        }
        
        public static string CM_PROB_FAILED_FILTER {
            get {
                return ResourceManager.GetString("CM_PROB_FAILED_FILTER", resourceCulture);
            }
        }
        
        public static string CM_PROB_FAILED_INSTALL {
            get {
                return ResourceManager.GetString("CM_PROB_FAILED_INSTALL", resourceCulture);
            }
        }
        
        public static string CM_PROB_FAILED_POST_START {
            get {
                return ResourceManager.GetString("CM_PROB_FAILED_POST_START", resourceCulture);
            }
        }
        
        public static string CM_PROB_FAILED_START {
            get {
                return ResourceManager.GetString("CM_PROB_FAILED_START", resourceCulture);
            }
        }
        
        public static string CM_PROB_HALTED {
            get {
                return ResourceManager.GetString("CM_PROB_HALTED", resourceCulture);
            }
        }
        
        public static string CM_PROB_HARDWARE_DISABLED {
            get {
                return ResourceManager.GetString("CM_PROB_HARDWARE_DISABLED", resourceCulture);
            }
        }
        
        public static string CM_PROB_HELD_FOR_EJECT {
            get {
                return ResourceManager.GetString("CM_PROB_HELD_FOR_EJECT", resourceCulture);
            }
        }
        
        public static string CM_PROB_INVALID_DATA {
            get {
                return ResourceManager.GetString("CM_PROB_INVALID_DATA", resourceCulture);
            }
        }
        
        public static string CM_PROB_IRQ_TRANSLATION_FAILED {
            get {
                return ResourceManager.GetString("CM_PROB_IRQ_TRANSLATION_FAILED", resourceCulture);
            }
        }
        
        public static string CM_PROB_LACKED_ARBITRATOR {
            get {
                return ResourceManager.GetString("CM_PROB_LACKED_ARBITRATOR", resourceCulture);
            }
        }
        
        public static string CM_PROB_LEGACY_SERVICE_NO_DEVICES {
            get {
                return ResourceManager.GetString("CM_PROB_LEGACY_SERVICE_NO_DEVICES", resourceCulture);
            }
        }
        
        public static string CM_PROB_LIAR {
            get {
                return ResourceManager.GetString("CM_PROB_LIAR", resourceCulture);
            }
        }
        
        public static string CM_PROB_MOVED {
            get {
                return ResourceManager.GetString("CM_PROB_MOVED", resourceCulture);
            }
        }
        
        public static string CM_PROB_NEED_RESTART {
            get {
                return ResourceManager.GetString("CM_PROB_NEED_RESTART", resourceCulture);
            }
        }
        
        public static string CM_PROB_NO_SOFTCONFIG {
            get {
                return ResourceManager.GetString("CM_PROB_NO_SOFTCONFIG", resourceCulture);
            }
        }
        
        public static string CM_PROB_NO_VALID_LOG_CONF {
            get {
                return ResourceManager.GetString("CM_PROB_NO_VALID_LOG_CONF", resourceCulture);
            }
        }
        
        public static string CM_PROB_NORMAL_CONFLICT {
            get {
                return ResourceManager.GetString("CM_PROB_NORMAL_CONFLICT", resourceCulture);
            }
        }
        
        public static string CM_PROB_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("CM_PROB_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        public static string CM_PROB_NOT_VERIFIED {
            get {
                return ResourceManager.GetString("CM_PROB_NOT_VERIFIED", resourceCulture);
            }
        }
        
        public static string CM_PROB_OUT_OF_MEMORY {
            get {
                return ResourceManager.GetString("CM_PROB_OUT_OF_MEMORY", resourceCulture);
            }
        }
        
        public static string CM_PROB_PARTIAL_LOG_CONF {
            get {
                return ResourceManager.GetString("CM_PROB_PARTIAL_LOG_CONF", resourceCulture);
            }
        }
        
        public static string CM_PROB_PHANTOM {
            get {
                return ResourceManager.GetString("CM_PROB_PHANTOM", resourceCulture);
            }
        }
        
        public static string CM_PROB_REENUMERATION {
            get {
                return ResourceManager.GetString("CM_PROB_REENUMERATION", resourceCulture);
            }
        }
        
        public static string CM_PROB_REGISTRY {
            get {
                return ResourceManager.GetString("CM_PROB_REGISTRY", resourceCulture);
            }
        }
        
        public static string CM_PROB_REGISTRY_TOO_LARGE {
            get {
                return ResourceManager.GetString("CM_PROB_REGISTRY_TOO_LARGE", resourceCulture);
            }
        }
        
        public static string CM_PROB_REINSTALL {
            get {
                return ResourceManager.GetString("CM_PROB_REINSTALL", resourceCulture);
            }
        }
        
        public static string CM_PROB_SETPROPERTIES_FAILED {
            get {
                return ResourceManager.GetString("CM_PROB_SETPROPERTIES_FAILED", resourceCulture);
            }
        }
        
        public static string CM_PROB_SYSTEM_SHUTDOWN {
            get {
                return ResourceManager.GetString("CM_PROB_SYSTEM_SHUTDOWN", resourceCulture);
            }
        }
        
        public static string CM_PROB_TOO_EARLY {
            get {
                return ResourceManager.GetString("CM_PROB_TOO_EARLY", resourceCulture);
            }
        }
        
        public static string CM_PROB_TRANSLATION_FAILED {
            get {
                return ResourceManager.GetString("CM_PROB_TRANSLATION_FAILED", resourceCulture);
            }
        }
        
        public static string CM_PROB_UNKNOWN_RESOURCE {
            get {
                return ResourceManager.GetString("CM_PROB_UNKNOWN_RESOURCE", resourceCulture);
            }
        }
        
        public static string CM_PROB_VXDLDR {
            get {
                return ResourceManager.GetString("CM_PROB_VXDLDR", resourceCulture);
            }
        }
        
        public static string CM_PROB_WILL_BE_REMOVED {
            get {
                return ResourceManager.GetString("CM_PROB_WILL_BE_REMOVED", resourceCulture);
            }
        }
        
        public static string DefaultValue {
            get {
                return ResourceManager.GetString("DefaultValue", resourceCulture);
            }
        }
        
        public static string NUM_CM_PROB {
            get {
                return ResourceManager.GetString("NUM_CM_PROB", resourceCulture);
            }
        }
    }
}
