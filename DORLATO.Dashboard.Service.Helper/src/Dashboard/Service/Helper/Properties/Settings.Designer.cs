namespace DORLATO.Dashboard.Service.Helper.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int MaxConnectionRetry {
            get {
                return ((int)(this["MaxConnectionRetry"]));
            }
        }
        
        /// <summary>
        /// Address of the admin service's full endpoint; the binding follows its scheme
        /// (net.pipe, net.tcp or http).
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://127.0.0.1/AdminServiceWcf")]
        public string AdminServiceAddress {
            get {
                return ((string)(this["AdminServiceAddress"]));
            }
        }
        
        /// <summary>
        /// Address of the admin service's limited endpoint, the one the admin client calls.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("net.pipe://127.0.0.1/AdminServiceWcfLimited")]
        public string AdminServiceLimitedAddress {
            get {
                return ((string)(this["AdminServiceLimitedAddress"]));
            }
        }
    }
}
