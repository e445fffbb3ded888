namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class GlobalSettings : global::System.Configuration.ApplicationSettingsBase {
        #region Constructors 

        public GlobalSettings() {
        }

        #endregion Constructors 

        #region Fields (1) 

        private static GlobalSettings defaultInstance = ((GlobalSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalSettings())));

        #endregion Fields 

        #region Properties (3) 

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:00:02")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.TimeSpan RunTimeout {
            get {
                return ((global::System.TimeSpan)(this["RunTimeout"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsEnabled {
            get {
                return ((bool)(this["IsEnabled"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsSslFortiEnabled {
            get {
                return ((bool)(this["IsSslFortiEnabled"]));
            }
        }

        #endregion Properties 

        #region Properties (1) 

        public static GlobalSettings Default {
            get {
                return defaultInstance;
            }
        }

        #endregion Properties 
    }
}
