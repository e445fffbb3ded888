/*
 * Supplies the web addresses through IOperatorUrls: the main site, a Wi-Fi troubleshooting page, a
 * profile-updater address, an account page and a quality-report endpoint. Each one is an
 * application-scoped string, read from the config file or the attribute default. The values are
 * plain strings, not Uri objects, so nothing here checks that they are well-formed.
 */
namespace DashBoard.Operators.DORLATO.UnknownOperator {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class OperatorUrls : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorUrls {
        
        /// <summary>
        /// One synchronized shared instance. OperatorConfig.Urls in this namespace returns it.
        /// </summary>
        private static OperatorUrls defaultInstance = ((OperatorUrls)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorUrls())));
        
        public static OperatorUrls Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://www.mobile-operator.example")]
        public string Website {
            get {
                return ((string)(this["Website"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://support.mobile-operator.example/internet-partout/cle-3G/depannage-wifi-gestionnaire-3g/fc-2398-69786")]
        public string WifiDownHelp {
            get {
                return ((string)(this["WifiDownHelp"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserProfileUpdater {
            get {
                return ((string)(this["UserProfileUpdater"]));
            }
        }
        
        /// <summary>
        /// The query string is part of the stored value and is returned untouched, so an override
        /// must repeat it if it is still wanted.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://account.mobile-operator.example?cpid=Gestionnaire3G_lien_moncompte")]
        public string MyAccount {
            get {
                return ((string)(this["MyAccount"]));
            }
        }
        
        /// <summary>
        /// The path after the host is part of the value, so an override must give the full address,
        /// not only the host.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://log.quality-reports.example/PUSH")]
        public string QualityReports {
            get {
                return ((string)(this["QualityReports"]));
            }
        }
    }
}
