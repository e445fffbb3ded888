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
    internal sealed class SmsConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.ISmsConfiguration {
        public SmsConfig() {
        }

        private static SmsConfig defaultInstance = ((SmsConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new SmsConfig())));

        public static SmsConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>952</string>
  <string>955</string>
  <string>7800</string>
  <string>7801</string>
  <string>7802</string>
  <string>7803</string>
  <string>1800</string>
  <string>686</string>
  <string>711</string>
  <string>815</string>
  <string>9442</string>
  <string>944</string>
  <string>956</string>
  <string>965</string>
  <string>967</string>
  <string>DORLATO</string>
</ArrayOfString>")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection ImportantSenders {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["ImportantSenders"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("33")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string InternationalCode {
            get {
                return ((string)(this["InternationalCode"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"
                    <SmsNumber xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
                        <Number>33600000000</Number>
                        <NumberType>International</NumberType>
                        <NumberingPlan>Isdn</NumberingPlan>
                    </SmsNumber>
                ")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber CenterNumber {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.SmsNumber)(this["CenterNumber"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"
                    <ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
                        <string>9445</string>
                    </ArrayOfString>
                ")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection SilentSenders {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.StringCollection)(this["SilentSenders"]));
            }
        }
    }
}
