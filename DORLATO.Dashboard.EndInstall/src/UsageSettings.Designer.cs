namespace DORLATO.Dashboard.EndInstall.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "11.0.0.0")]
    internal sealed class UsageSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static UsageSettings defaultInstance = ((UsageSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new UsageSettings())));
        
        public static UsageSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Usage")]
        public string UsageFilename {
            get {
                return ((string)(this["UsageFilename"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("UsageOptions")]
        public string UsageOptionsFileName {
            get {
                return ((string)(this["UsageOptionsFileName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Data")]
        public string AllUsersConfigPath {
            get {
                return ((string)(this["AllUsersConfigPath"]));
            }
            set {
                this["AllUsersConfigPath"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DORLATO\\Gestionnaire de connexion")]
        public string LocalUserConfigPath {
            get {
                return ((string)(this["LocalUserConfigPath"]));
            }
            set {
                this["LocalUserConfigPath"] = value;
            }
        }
    }
}
