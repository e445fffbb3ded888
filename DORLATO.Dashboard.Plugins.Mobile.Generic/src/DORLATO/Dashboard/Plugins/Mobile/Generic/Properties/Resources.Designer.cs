namespace DORLATO.Dashboard.Plugins.Mobile.Generic.Properties {
    using System;
    
    
    /// <summary>
    /// The AT commands and reply patterns of the generic modem helpers.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Plugins.Mobile.Generic.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AT_CopsList_Response {
            get {
                return ResourceManager.GetString("AT_CopsList_Response", resourceCulture);
            }
        }
        
        internal static string COPS_Read {
            get {
                return ResourceManager.GetString("COPS_Read", resourceCulture);
            }
        }
        
        internal static string COPS_Select {
            get {
                return ResourceManager.GetString("COPS_Select", resourceCulture);
            }
        }
        
        internal static string COPS_Select_NoTech {
            get {
                return ResourceManager.GetString("COPS_Select_NoTech", resourceCulture);
            }
        }
        
        internal static string Signal_Response {
            get {
                return ResourceManager.GetString("Signal_Response", resourceCulture);
            }
        }
    }
}
