#pragma warning disable

namespace Dashboard.Operators.DORLATO.DefaultOperator {
    /// <summary>
    /// Classe de paramètres fortement typée.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class OperatorUrls : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IOperatorUrls {
        public OperatorUrls() {
        }
        private static OperatorUrls defaultInstance = ((OperatorUrls)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorUrls())));
        public static OperatorUrls Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.operator.example")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Website {
            get {
                return ((string)(this["Website"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://assistance.operator.example/internet-partout/cle-3G/depannage-wifi-gestionnaire-3g" +
            "/fc-2398-69786")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string WifiDownHelp {
            get {
                return ((string)(this["WifiDownHelp"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string UserProfileUpdater {
            get {
                return ((string)(this["UserProfileUpdater"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MyAccount {
            get {
                return ((string)(this["MyAccount"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://log.operator-wifi.example/ReportService")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string QualityReports {
            get {
                return ((string)(this["QualityReports"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Consumption {
            get {
                return ((string)(this["Consumption"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Billing {
            get {
                return ((string)(this["Billing"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string UrlDecorator {
            get {
                return ((string)(this["UrlDecorator"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection AutoDecoratedUrls {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["AutoDecoratedUrls"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string EmailEdition {
            get {
                return ((string)(this["EmailEdition"]));
            }
        }
    }
}

#pragma warning restore
