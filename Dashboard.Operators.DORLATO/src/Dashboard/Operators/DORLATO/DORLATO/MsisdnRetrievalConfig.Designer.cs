#pragma warning disable

namespace Dashboard.Operators.DORLATO.DORLATO {
    /// <summary>
    /// Classe de paramètres fortement typée.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class MsisdnRetrievalConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IMsisdnRetrievalConfiguration {
        public MsisdnRetrievalConfig() {
        }
        private static MsisdnRetrievalConfig defaultInstance = ((MsisdnRetrievalConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MsisdnRetrievalConfig())));
        public static MsisdnRetrievalConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ABCd84367 .netsfrv{0}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ParrotMessage {
            get {
                return ((string)(this["ParrotMessage"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("^ABCd904L (\\+\\d+)$")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string ParrotAnswerPattern {
            get {
                return ((string)(this["ParrotAnswerPattern"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\r\n                    <SmsNumber xmlns:xsi=\"http://www.w3.org/2001/XMLSchem" +
            "a-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n                  " +
            "      <Number>9445</Number>\r\n                        <NumberType>Networ" +
            "kSpecific</NumberType>\r\n                        <NumberingPlan>Isdn</Num" +
            "beringPlan>\r\n                    </SmsNumber>\r\n                ")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber ParrotNumber {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber)(this["ParrotNumber"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("^Votre numéro DORLATO est le (0\\d+)$")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string RescueParrotAnswerPattern {
            get {
                return ((string)(this["RescueParrotAnswerPattern"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("\r\n        <SmsNumber xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:x" +
            "sd=\"http://www.w3.org/2001/XMLSchema\">\r\n        <Number>686</Number>\r\n  " +
            "      <NumberType>NetworkSpecific</NumberType>\r\n        <NumberingPla" +
            "n>Isdn</NumberingPlan>\r\n        </SmsNumber>\r\n      ")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber RescueParrotNumber {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber)(this["RescueParrotNumber"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://d3g.operator-services.example/xmlrpc")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MobileWebServiceUrl {
            get {
                return ((string)(this["MobileWebServiceUrl"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("get_msisdn")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MobileRequestMethodName {
            get {
                return ((string)(this["MobileRequestMethodName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("dashboard")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string MobileServiceId {
            get {
                return ((string)(this["MobileServiceId"]));
            }
        }
    }
}

#pragma warning restore
