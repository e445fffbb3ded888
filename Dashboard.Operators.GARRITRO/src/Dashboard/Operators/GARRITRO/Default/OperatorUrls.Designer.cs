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
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class OperatorUrls : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IOperatorUrls {
        public OperatorUrls() {
        }

        private static OperatorUrls defaultInstance = ((OperatorUrls)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorUrls())));

        public static OperatorUrls Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.operator-pro.example")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Website {
            get {
                return ((string)(this["Website"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://help.operator.example/mobile-internet/3g-key/" +
            "wifi-troubleshooting")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string WifiDownHelp {
            get {
                return ((string)(this["WifiDownHelp"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string UserProfileUpdater {
            get {
                return ((string)(this["UserProfileUpdater"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MyAccount {
            get {
                return ((string)(this["MyAccount"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://log.operator-wifi.example/ReportService")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string QualityReports {
            get {
                return ((string)(this["QualityReports"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://upgrade.operator-wifi.example/InfoConso")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Consumption {
            get {
                return ((string)(this["Consumption"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Billing {
            get {
                return ((string)(this["Billing"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://upgrade.operator-wifi.example/UrlDecorator")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string UrlDecorator {
            get {
                return ((string)(this["UrlDecorator"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3.o" +
            "rg/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <string>" +
            "http://hotspots.operator.example/</string>\r\n</ArrayOfString>")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection AutoDecoratedUrls {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["AutoDecoratedUrls"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string EmailEdition {
            get {
                return ((string)(this["EmailEdition"]));
            }
        }
    }
}
