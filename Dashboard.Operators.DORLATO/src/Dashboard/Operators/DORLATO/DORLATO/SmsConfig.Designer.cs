namespace DashBoard.Operators.DORLATO.DORLATO {
    
    /// <summary>
    /// Configuration des SMS
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed partial class SmsConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.ISmsConfiguration {
        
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
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfSmsNumber xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <SmsNumber>
    <Value>+33600000001</Value>
    <Name>Infos 3G</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>+33600000002</Value>
    <Name>Infos neufbox</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>900</Value>
    <Name>Appels Gratuits</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>+33600000003</Value>
    <Name>Rechargement 3G</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>008</Value>
    <Name>DORLATO 3G</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>+33600000004</Value>
    <Name>Notification 3G</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>+33600000005</Value>
    <Name>Internet partout</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>+33600000006</Value>
    <Name>Conso internet</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>008</Value>
    <Name>Conso voix</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>008</Value>
    <Name>Conso SMS</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>008</Value>
    <Name>Conso MMS</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
  <SmsNumber>
    <Value>008</Value>
    <Name>Conso extra</Name>
    <IsSenderDefault>false</IsSenderDefault>
    <State>OnUpdateNew</State>
  </SmsNumber>
</ArrayOfSmsNumber>")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber[] ImportantSenders {
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.SmsNumber[])(this["ImportantSenders"]));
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
}
