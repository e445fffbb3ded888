namespace DORLATO.Dashboard.Interop.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Interop.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string PeriodString14 {
            get {
                return ResourceManager.GetString("PeriodString14", resourceCulture);
            }
        }
        
        internal static string PeriodString57 {
            get {
                return ResourceManager.GetString("PeriodString57", resourceCulture);
            }
        }
        
        internal static string PeriodString81 {
            get {
                return ResourceManager.GetString("PeriodString81", resourceCulture);
            }
        }
        
        internal static string PeriodString94 {
            get {
                return ResourceManager.GetString("PeriodString94", resourceCulture);
            }
        }
        
        internal static string PeriodString107 {
            get {
                return ResourceManager.GetString("PeriodString107", resourceCulture);
            }
        }
        
        internal static string PeriodString112 {
            get {
                return ResourceManager.GetString("PeriodString112", resourceCulture);
            }
        }
        
        internal static string PeriodString123 {
            get {
                return ResourceManager.GetString("PeriodString123", resourceCulture);
            }
        }
        
        internal static string PeriodString153 {
            get {
                return ResourceManager.GetString("PeriodString153", resourceCulture);
            }
        }
        
        internal static string PeriodString164 {
            get {
                return ResourceManager.GetString("PeriodString164", resourceCulture);
            }
        }
        
        internal static string PeriodString175 {
            get {
                return ResourceManager.GetString("PeriodString175", resourceCulture);
            }
        }
        
        internal static string PeriodString188 {
            get {
                return ResourceManager.GetString("PeriodString188", resourceCulture);
            }
        }
        
        internal static string PeriodString205 {
            get {
                return ResourceManager.GetString("PeriodString205", resourceCulture);
            }
        }
        
        internal static string PeriodString216 {
            get {
                return ResourceManager.GetString("PeriodString216", resourceCulture);
            }
        }
        
        internal static string PeriodString229 {
            get {
                return ResourceManager.GetString("PeriodString229", resourceCulture);
            }
        }
        
        internal static string PeriodString240 {
            get {
                return ResourceManager.GetString("PeriodString240", resourceCulture);
            }
        }
    }
}
