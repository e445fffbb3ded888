namespace DORLATO.Dashboard.Interop {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal sealed class ResourceStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceStrings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Resources", typeof(ResourceStrings).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo GetResourceCulture() {
            return resourceCulture;
        }
        
        internal static void SetResourceCulture(global::System.Globalization.CultureInfo value) {
            resourceCulture = value;
        }
        
        internal static string GetStringResourceA() {
            return GetResourceManager().GetString("BuildRevision", resourceCulture);
        }
        
        internal static string GetStringResourceB() {
            return GetResourceManager().GetString("CompileDate", resourceCulture);
        }
        
        internal static string GetStringResourceC() {
            return GetResourceManager().GetString("F6AutomatedBuild", resourceCulture);
        }
        
        internal static long GetLongResource() {
            object obj = GetResourceManager().GetObject("BuildNumber", resourceCulture);
            return ((long)(obj));
        }
        
        internal static string GetStringResourceD() {
            return GetResourceManager().GetString("MajorRelease", resourceCulture);
        }
        
        internal static string GetStringResourceE() {
            return GetResourceManager().GetString("MinorRelease", resourceCulture);
        }
    }
}
