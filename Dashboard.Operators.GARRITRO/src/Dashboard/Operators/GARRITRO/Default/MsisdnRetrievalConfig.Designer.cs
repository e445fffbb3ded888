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
    internal sealed class MsisdnRetrievalConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IMsisdnRetrievalConfiguration {
        public MsisdnRetrievalConfig() {
        }

        private static MsisdnRetrievalConfig defaultInstance = ((MsisdnRetrievalConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MsisdnRetrievalConfig())));

        public static MsisdnRetrievalConfig Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.DefaultSettingValueAttribute("ABCd84367 .netsfrv{0}")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ParrotMessage {
            get {
                return ((string)(this["ParrotMessage"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("^ABCd904L (\\+\\d+)$")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string ParrotAnswerPattern {
            get {
                return ((string)(this["ParrotAnswerPattern"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute(@"
        <SmsNumber xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
        <Number>9445</Number>
        <NumberType>NetworkSpecific</NumberType>
        <NumberingPlan>Isdn</NumberingPlan>
        </SmsNumber>
      ")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber ParrotNumber {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber)(this["ParrotNumber"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("^Votre numéro DORLATO est le (0\\d+)$")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string RescueParrotAnswerPattern {
            get {
                return ((string)(this["RescueParrotAnswerPattern"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute(@"
        <SmsNumber xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
        <Number>686</Number>
        <NumberType>NetworkSpecific</NumberType>
        <NumberingPlan>Isdn</NumberingPlan>
        </SmsNumber>
      ")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber RescueParrotNumber {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber)(this["RescueParrotNumber"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("https://msisdn.operator.example/xmlrpc")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MobileWebServiceUrl {
            get {
                return ((string)(this["MobileWebServiceUrl"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("get_msisdn")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MobileRequestMethodName {
            get {
                return ((string)(this["MobileRequestMethodName"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("dashboard")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string MobileServiceId {
            get {
                return ((string)(this["MobileServiceId"]));
            }
        }
    }
}
