namespace DORLATO.Dashboard.Core.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class PersistentExtensions : global::System.Configuration.ApplicationSettingsBase {
        
        private static PersistentExtensions defaultInstance = ((PersistentExtensions)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new PersistentExtensions())));
        
        public static PersistentExtensions Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("xml")]
        public string Clear {
            get {
                return ((string)(this["Clear"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("dorlato")]
        public string Encrypted {
            get {
                return ((string)(this["Encrypted"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("bak")]
        public string Backup {
            get {
                return ((string)(this["Backup"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tmp")]
        public string Temporary {
            get {
                return ((string)(this["Temporary"]));
            }
            set {
                this["Temporary"] = value;
            }
        }
    }
}
