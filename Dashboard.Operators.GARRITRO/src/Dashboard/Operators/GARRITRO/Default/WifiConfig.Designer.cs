namespace Dashboard.Operators.GARRITRO.Default {
    
    
    /// <summary>
    ///Cette classe empaque un élément paramétré de paramètres d'application dans laquelle les événements suivants sont exécutés:
    ///
    ///PropertyChanged : l'événement suivant est déclenché après la réinitialisation de la valeur de la propriété :
    ///     Configuration.ApplicationSettingsBase.Reset
    ///
    ///Ces événements peuvent être utilisés pour une analyse de validation de valeur métier.
    ///</summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class WifiConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWifiConfiguration {
        public WifiConfig() {
        }

        private static WifiConfig defaultInstance = ((WifiConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WifiConfig())));

        public static WifiConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool AutoCreateCorporateWifi {
            get {
                return ((bool)(this["AutoCreateCorporateWifi"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsDefaultAutoConnect {
            get {
                return ((bool)(this["IsDefaultAutoConnect"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsDongleAutoConnect {
            get {
                return ((bool)(this["IsDongleAutoConnect"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsPartnerAutoConnect {
            get {
                return ((bool)(this["IsPartnerAutoConnect"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public bool IsCorporateAutoConnect {
            get {
                return ((bool)(this["IsCorporateAutoConnect"]));
            }
        }
    }
}
