namespace DORLATO.Dashboard.Interop.Properties {
    
    
    /// <summary>
    /// Registry names the interop reads through the admin service.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class RegistryNames {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RegistryNames() {
        }
        
        internal static global::System.Resources.ResourceManager GetResourceManager() {
            if (object.ReferenceEquals(resourceMan, null)) {
                global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Interop.Properties.RegistryNames", typeof(RegistryNames).Assembly);
                resourceMan = temp;
            }
            return resourceMan;
        }
        
        /// <summary>
        /// Software key of the remote assistance tool.
        /// </summary>
        internal static string GetRemoteAssistanceKey() {
            return GetResourceManager().GetString("RemoteAssistanceKey", resourceCulture);
        }
        
        /// <summary>
        /// Value under that key that holds the tool's executable path.
        /// </summary>
        internal static string GetInstallPathValue() {
            return GetResourceManager().GetString("InstallPathValue", resourceCulture);
        }
    }
}
