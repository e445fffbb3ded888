namespace DORLATO {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres choses, à la consultation des chaînes localisées.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed partial class ResourceStringsAlt {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceStringsAlt() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.ResourceStringsAlt", typeof(ResourceStringsAlt).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string WisprBuyResponse {
            get {
                return ResourceManager.GetString("WisprBuyResponse", resourceCulture);
            }
        }

        internal static string WisprConfirmBuy {
            get {
                return ResourceManager.GetString("WisprConfirmBuy", resourceCulture);
            }
        }

        internal static string WisprConfirmBuyResponse {
            get {
                return ResourceManager.GetString("WisprConfirmBuyResponse", resourceCulture);
            }
        }

        internal static string WisprLogOff {
            get {
                return ResourceManager.GetString("WisprLogOff", resourceCulture);
            }
        }

        internal static string WisprLogOffSucceeded {
            get {
                return ResourceManager.GetString("WisprLogOffSucceeded", resourceCulture);
            }
        }

        internal static string WisprLogOn {
            get {
                return ResourceManager.GetString("WisprLogOn", resourceCulture);
            }
        }

        internal static string WisprNoError {
            get {
                return ResourceManager.GetString("WisprNoError", resourceCulture);
            }
        }

        internal static string WisprShowContinue {
            get {
                return ResourceManager.GetString("WisprShowContinue", resourceCulture);
            }
        }
    }
}
