namespace DORLATO.Dashboard.Resources.Interop {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class SimErrorMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SimErrorMessages() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Interop.SimErrorMessages", typeof(SimErrorMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string CopsSearch {
            get {
                return ResourceManager.GetString("CopsSearch", resourceCulture);
            }
        }
        
        public static string CopsSelect {
            get {
                return ResourceManager.GetString("CopsSelect", resourceCulture);
            }
        }
        
        public static string NetworkRegistration {
            get {
                return ResourceManager.GetString("NetworkRegistration", resourceCulture);
            }
        }
        
        public static string OperatorReading {
            get {
                return ResourceManager.GetString("OperatorReading", resourceCulture);
            }
        }
        
        public static string PhonebookReading {
            get {
                return ResourceManager.GetString("PhonebookReading", resourceCulture);
            }
        }
        
        public static string PinActivating {
            get {
                return ResourceManager.GetString("PinActivating", resourceCulture);
            }
        }
        
        public static string PinChange {
            get {
                return ResourceManager.GetString("PinChange", resourceCulture);
            }
        }
        
        public static string PinDeactivating {
            get {
                return ResourceManager.GetString("PinDeactivating", resourceCulture);
            }
        }
        
        public static string PinEnter {
            get {
                return ResourceManager.GetString("PinEnter", resourceCulture);
            }
        }
        
        public static string PinState {
            get {
                return ResourceManager.GetString("PinState", resourceCulture);
            }
        }
        
        public static string PinUnlock {
            get {
                return ResourceManager.GetString("PinUnlock", resourceCulture);
            }
        }
        
        public static string ReadingSms {
            get {
                return ResourceManager.GetString("ReadingSms", resourceCulture);
            }
        }
        
        public static string SignalQuality {
            get {
                return ResourceManager.GetString("SignalQuality", resourceCulture);
            }
        }
        
        public static string SmsDelete {
            get {
                return ResourceManager.GetString("SmsDelete", resourceCulture);
            }
        }
        
        public static string UndefinedCenterService {
            get {
                return ResourceManager.GetString("UndefinedCenterService", resourceCulture);
            }
        }
    }
}
