#pragma warning disable

namespace Dashboard.Operators.DORLATO.DefaultOperator {
    /// <summary>
    /// Classe de paramètres fortement typée.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class WifiConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWifiConfiguration {
        
        public WifiConfig() {
        }

        private static WifiConfig defaultInstance = ((WifiConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WifiConfig())));
        
        public static WifiConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool AutoCreateCorporateWifi {
            get {
                return ((bool)(this["AutoCreateCorporateWifi"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool IsDefaultAutoConnect {
            get {
                return ((bool)(this["IsDefaultAutoConnect"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool IsDongleAutoConnect {
            get {
                return ((bool)(this["IsDongleAutoConnect"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool IsPartnerAutoConnect {
            get {
                return ((bool)(this["IsPartnerAutoConnect"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public bool IsCorporateAutoConnect {
            get {
                return ((bool)(this["IsCorporateAutoConnect"]));
            }
        }
    }
}

#pragma warning restore
