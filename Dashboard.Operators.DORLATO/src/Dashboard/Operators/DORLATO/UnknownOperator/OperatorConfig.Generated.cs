/*
 * Acts as the top-level configuration for the UnknownOperator case, implementing
 * IOperatorConfiguration. Four values come from application settings: the services bar items,
 * Code, IsDefault and Name. The other members are plain getters. They return embedded bitmaps, or
 * the Default instances of the sibling settings classes for URLs, messages, SMS, RAS and account
 * information, plus the Wi-Fi settings of the DORLATO namespace. DeserializeProfile delegates in
 * two steps to static helpers of the core OperatorConfig class. From this one Default instance,
 * callers can reach every part of the configuration.
 */
namespace DashBoard.Operators.DORLATO.UnknownOperator {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class OperatorConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IOperatorConfiguration {
        
        /// <summary>
        /// Synchronized instance created at type initialisation; Default returns it, and this is
        /// the only instance the class creates.
        /// </summary>
        private static OperatorConfig defaultInstance = ((OperatorConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorConfig())));
        
        /// <summary>
        /// Not a setting: it has no settings attributes, so the image always comes from the
        /// embedded resources and cannot be changed in the config file.
        /// </summary>
        public global::System.Drawing.Bitmap Logo {
            get {
                return global::DashBoard.Operators.DORLATO.UnknownOperator.Properties.Resources.Logo;
            }
        }
        
        /// <summary>
        /// Returns the LogoBcp resource, a different image from Logo. Like Logo, it is not
        /// configurable.
        /// </summary>
        public global::System.Drawing.Bitmap DefaultPub {
            get {
                return global::DashBoard.Operators.DORLATO.UnknownOperator.Properties.Resources.LogoBcp;
            }
        }
        
        /// <summary>
        /// Works in two steps: the core helper parses the stream into the XML profil type, then a
        /// second helper maps that into a UserProfile. The global:: prefix is needed because this
        /// class shares the name OperatorConfig with the core class. The stream is passed on and
        /// not closed here, so the caller keeps ownership and must dispose it.
        /// </summary>
        public global::DORLATO.DashBoard.Core.BusinessEntities.UserProfile DeserializeProfile(System.IO.Stream stream) {
            global::DORLATO.DashBoard.Core.BusinessEntities.profil profile = global::DORLATO.DashBoard.Core.Operator.Config.OperatorConfig.GetProfileFromEmbeddedResource(stream);
            return global::DORLATO.DashBoard.Core.Operator.Config.OperatorConfig.GetUserProfileFromXmlProfile(profile);
        }
        
        /// <summary>
        /// Each of these interface getters returns the shared Default of a settings class, so
        /// repeated calls give the same object rather than a new one.
        /// </summary>
        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorUrls Urls {
            get {
                return global::DashBoard.Operators.DORLATO.UnknownOperator.OperatorUrls.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorMessages Messages {
            get {
                return global::DashBoard.Operators.DORLATO.UnknownOperator.OperatorMessages.Default;
            }
        }
        
        /// <summary>
        /// Returns the UnknownOperator SmsConfig, not the DORLATO one, even though both implement
        /// ISmsConfiguration.
        /// </summary>
        public global::DORLATO.DashBoard.Core.Interfaces.ISmsConfiguration SmsConfiguration {
            get {
                return global::DashBoard.Operators.DORLATO.UnknownOperator.SmsConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IWifiConfiguration WifiConfiguration {
            get {
                // Comes from the DORLATO namespace, not UnknownOperator, so edits to those
                // profiles apply to both.
                return global::DashBoard.Operators.DORLATO.DORLATO.WifiConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IRasConfiguration RasConfiguration {
            get {
                return global::DashBoard.Operators.DORLATO.UnknownOperator.RasConfig.Default;
            }
        }
        
        public global::DORLATO.DashBoard.Core.Interfaces.IOperatorAccountInfo AccountInfo {
            get {
                return global::DashBoard.Operators.DORLATO.UnknownOperator.OperatorAccountInfo.Default;
            }
        }
        
        public static OperatorConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The XML default deserializes into five items, one per Style: Navigation, Billing, Sms,
        /// Hotspots and Mails. The xsi:type attribute on each Command chooses its concrete class.
        /// Four are NavigateCommand with a Url, while the Sms item is a ServicesBarItemCommand
        /// whose Type attribute is ShowSmsInbox. Array order follows element order in the XML.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfServicesBarItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n\t<ServicesBarItem Style=\"Navigation\">\r\n\t\t<Command xsi:type=\"NavigateCommand\">\r\n\t\t\t<Url>http://www.mobile-operator.example/fr/adsl.jsp</Url>\r\n\t\t</Command>\r\n\t</ServicesBarItem>\r\n\t<ServicesBarItem Style=\"Billing\">\r\n\t\t<Command xsi:type=\"NavigateCommand\">\r\n\t\t\t<Url>https://account.mobile-operator.example?cpid=Gestionnaire3G_icone_recharger</Url>\r\n\t\t</Command>\r\n\t</ServicesBarItem>\t\r\n\t<ServicesBarItem Style=\"Sms\">\r\n\t\t<Command xsi:type=\"ServicesBarItemCommand\" Type=\"ShowSmsInbox\" />\r\n\t</ServicesBarItem>\t\r\n\t<ServicesBarItem Style=\"Hotspots\">\r\n\t\t<Command xsi:type=\"NavigateCommand\">\r\n\t\t\t<Url>http://hotspots.mobile-operator.example/?cpid=Gestionnaire3G</Url>\r\n\t\t</Command>\r\n\t</ServicesBarItem>\t\r\n\t\r\n\t<ServicesBarItem Style=\"Mails\">\r\n\t\t<Command xsi:type=\"NavigateCommand\">\r\n\t\t\t<Url>http://mail.mobile-operator.example/webmail/mailbox.html?intid=ext_gestionnaire3g</Url>\r\n\t\t</Command>\r\n\t</ServicesBarItem>\t</ArrayOfServicesBarItem>")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.ServicesBar.ServicesBarItem[] ServicesBarItems {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.ServicesBar.ServicesBarItem[])(this["ServicesBarItems"]));
            }
        }
        
        /// <summary>
        /// Identifier string for this configuration. Its default, unknown, is lower case, unlike
        /// the default of Name.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("unknown")]
        public string Code {
            get {
                return ((string)(this["Code"]));
            }
        }
        
        /// <summary>
        /// Parsed from the text "False" into a bool. An override must be text that Boolean parsing
        /// accepts, or reading the setting fails.
        /// </summary>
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
        [global::System.Configuration.DefaultSettingValueAttribute("Unknown")]
        public string Name {
            get {
                return ((string)(this["Name"]));
            }
        }
    }
}
