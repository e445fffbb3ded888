namespace DashBoard.Operators.DORLATO.DefaultOperator {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class OperatorConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorConfiguration {
        public OperatorConfig() {
        }

        private static OperatorConfig defaultInstance = ((OperatorConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorConfig())));

        public static OperatorConfig Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfServicesBarItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xml" +
            "ns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n\t<ServicesBarItem Style=\"Navigation\"" +
            ">\r\n\t\t<Command xsi:type=\"NavigateCommand\">\r\n\t\t\t<Url>http://www.dorlato.example/fr/adsl.j" +
            "sp</Url>\r\n\t\t</Command>\r\n\t</ServicesBarItem>\r\n\t<ServicesBarItem Style=\"Sms\">\r\n\t\t" +
            "<Command xsi:type=\"ServicesBarItemCommand\" Type=\"ShowSmsInbox\" />\r\n\t</ServicesBarIte" +
            "m>\t\r\n</ArrayOfServicesBarItem>")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.ServicesBar.ServicesBarItem[] ServicesBarItems {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.ServicesBar.ServicesBarItem[])(this["ServicesBarItems"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Others")]
        public string Code {
            get {
                return ((string)(this["Code"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsDefault {
            get {
                return ((bool)(this["IsDefault"]));
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Name {
            get {
                return ((string)(this["Name"]));
            }
            set {
                this["Name"] = value;
            }
        }

        /// <summary>
        /// Renvoi le Logo du fabriquant de la version actuelle.
        /// L'accès aux ressources par les classes d'assembly qui ne sont pas DashBoard.Core est désactivé, je passe plutôt par une méthode.
        /// </summary>
        public global::System.Drawing.Bitmap Logo {
            get {
                return global::DashBoard.Operators.DORLATO.Properties.Resources.Logo;
            }
        }

        /// <summary>
        /// Renvoi le Logo des fabriquants partenaires du fabriquant de la 
        /// version actuelle.
        /// L'accès aux ressources par les classes d'assembly qui ne sont pas DashBoard.Core est désactivé, je passe plutôt par une méthode.
        /// </summary>
        public global::System.Drawing.Bitmap DefaultPub {
            get {
                return global::DashBoard.Operators.DORLATO.Properties.Resources.default_pub;
            }
        }

        public global::DORLATO.DashBoard.Core.BusinessEntities.UserProfile DeserializeProfile(System.IO.Stream stream) {
            throw new System.NotImplementedException();
        }

        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorUrls Urls {
            get {
                return DefaultOperator.OperatorUrls.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorMessages Messages {
            get {
                return DefaultOperator.OperatorMessages.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.ISmsConfiguration SmsConfiguration {
            get {
                return DefaultOperator.SmsConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IWifiConfiguration WifiConfiguration {
            get {
                return DefaultOperator.WifiConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IRasConfiguration RasConfiguration {
            get {
                return DefaultOperator.RasConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorAccountInfo AccountInfo {
            get {
                return DefaultOperator.OperatorAccountInfo.Default;
            }
        }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class SmsConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.ISmsConfiguration {
        public SmsConfig() {
        }

        private static SmsConfig defaultInstance = ((SmsConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SmsConfig())));

        public static SmsConfig Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection ImportantSenders {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["ImportantSenders"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ParrotMessage {
            get {
                return ((string)(this["ParrotMessage"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ParrotAnswerPattern {
            get {
                return ((string)(this["ParrotAnswerPattern"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber ParrotNumber {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber)(this["ParrotNumber"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InternationalCode {
            get {
                return ((string)(this["InternationalCode"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber CenterNumber {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber)(this["CenterNumber"]));
            }
        }
    }

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class WifiConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IWifiConfiguration {
        public WifiConfig() {
        }

        private static WifiConfig defaultInstance = ((WifiConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WifiConfig())));

        public static WifiConfig Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[] CorporateProfiles {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[])(this["CorporateProfiles"]));
            }
        }
    }
}
