namespace DashBoard.Operators.DORLATO.DORLATO {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class OperatorConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorConfiguration {
        
        public OperatorConfig() {
        }
        
        private static OperatorConfig defaultInstance = ((OperatorConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorConfig())));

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
            global::DORLATO.DashBoard.Core.BusinessEntities.profil p = null;
            p = Util.Serialization.Deserialize<global::DORLATO.DashBoard.Core.BusinessEntities.profil>(stream);
            return Util.Convert.profil2UserProfile(p);
        }

        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorUrls Urls {
            get {
                return OperatorUrls.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorMessages Messages {
            get {
                return OperatorMessages.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.ISmsConfiguration SmsConfiguration {
            get {
                return SmsConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IWifiConfiguration WifiConfiguration {
            get {
                return WifiConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IRasConfiguration RasConfiguration {
            get {
                return RasConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorAccountInfo AccountInfo {
            get {
                return OperatorAccountInfo.Default;
            }
        }

        public static OperatorConfig Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfServicesBarItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n" +
            "\t<ServicesBarItem Style=\"Navigation\">\r\n" +
            "\t\t<Command xsi:type=\"NavigateCommand\">\r\n" +
            "\t\t\t<Url>http://www.dorlato.example/fr/adsl.jsp</Url>\r\n" +
            "\t\t</Command>\r\n" +
            "\t</ServicesBarItem>\r\n" +
            "\t<ServicesBarItem Style=\"Billing\">\r\n" +
            "\t\t<Command xsi:type=\"NavigateCommand\">\r\n" +
            "\t\t\t<Url>https://internet3gplus.dorlato.example?sfrcpid=Gestionnaire3G_icone_recharger</Url>\r\n" +
            "\t\t</Command>\r\n" +
            "\t</ServicesBarItem>\t\r\n" +
            "\t<ServicesBarItem Style=\"Sms\">\r\n" +
            "\t\t<Command xsi:type=\"ServicesBarItemCommand\" Type=\"ShowSmsInbox\" />\r\n" +
            "\t</ServicesBarItem>\t\r\n" +
            "\t<ServicesBarItem Style=\"Hotspots\">\r\n" +
            "\t\t<Command xsi:type=\"NavigateCommand\">\r\n" +
            "\t\t\t<Url>http://cartewifi.dorlato.example/?sfrcpid=Gestionnaire3G</Url>\r\n" +
            "\t\t</Command>\r\n" +
            "\t</ServicesBarItem>\t\r\n" +
            "\t\r\n" +
            "\t<ServicesBarItem Style=\"Mails\">\r\n" +
            "\t\t<Command xsi:type=\"NavigateCommand\">\r\n" +
            "\t\t\t<Url>http://messagerie.dorlato.example/webmail/mailbox.html?sfrintid=ext_gestionnaire3g</Url>\r\n" +
            "\t\t</Command>\r\n" +
            "\t</ServicesBarItem>\t\t\r\n" +
            "\t<ServicesBarItem Style=\"SecurityPack\">\r\n" +
            "\t\t<Command xsi:type=\"LaunchOrNavigateCommand\">\r\n" +
            "\t\t\t<Parameter>\r\n" +
            "\t\t\t\t  <Url>http://securite.dorlato.example/?sfrcpid=Gestionnaire3G</Url>\r\n" +
            "\t\t\t\t  <RegistryAppPath>Data Fellows\\F-Secure\\F-Secure GUI\\InstallationDirectory</RegistryAppPath>\r\n" +
            "\t\t\t\t  <RegistryAppName>Data Fellows\\F-Secure\\F-Secure GUI\\ExeName</RegistryAppName>\r\n" +
            "\t\t\t\t  <RegistryAppArgs>Data Fellows\\F-Secure\\F-Secure GUI\\CommandLine\\ShowMainWindow</RegistryAppArgs>\r\n" +
            "\t\t\t</Parameter>\r\n" +
            "\t\t</Command>\r\n" +
            "\t</ServicesBarItem>\t</ArrayOfServicesBarItem>")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.ServicesBar.ServicesBarItem[] ServicesBarItems {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.ServicesBar.ServicesBarItem[])(this["ServicesBarItems"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20810")]
        public string Code {
            get {
                return ((string)(this["Code"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsDefault {
            get {
                return ((bool)(this["IsDefault"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DORLATO")]
        public string Name {
            get {
                return ((string)(this["Name"]));
            }
        }
    }
}
