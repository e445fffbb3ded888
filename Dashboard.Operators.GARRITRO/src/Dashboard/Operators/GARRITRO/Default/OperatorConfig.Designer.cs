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
    internal sealed class OperatorConfig : global::System.Configuration.ApplicationSettingsBase {
        public OperatorConfig() {
        }

        private static OperatorConfig defaultInstance = ((OperatorConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorConfig())));

        public static OperatorConfig Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/Dashboard.Operators.GARRITRO;component/Resources/Logo.png")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string Logo {
            get {
                return ((string)(this["Logo"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/Dashboard.Operators.GARRITRO;component/Resources/DefaultPub.jpg")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DefaultAdvertisement {
            get {
                return ((string)(this["DefaultAdvertisement"]));
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfImsiSelectionMetric>\r\n<ImsiSelectionMetric Pattern=\"^20810\" Metric=\"" +
            "80\" />\r\n</ArrayOfImsiSelectionMetric>")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ImsiSelectionMetrics Metrics {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ImsiSelectionMetrics)(this["Metrics"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-8"" ?>
<ArrayOfServicesBarItem xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <ServicesBarItem Style=""Navigation"" Label=""#Web"" ToolTip=""#WebGarritro"" AvailableOnLightView=""false"">
    <Command Type=""Navigate"">
      <Parameter xsi:type=""NavigateCommandParameter"">
        <CommandLine>http://www.operator-pro.example/</CommandLine>
      </Parameter>
    </Command>
  </ServicesBarItem>
  
  <ServicesBarItem Style=""Balance"" Label=""#Balance"" ToolTip=""#Balance"" AvailableOnFullView=""false"">
    <Command Type=""Show"">
      <Parameter xsi:type=""ShowCommandParameter"">
        <Element>Balance</Element>
      </Parameter>	
    </Command>
  </ServicesBarItem>

  <ServicesBarItem Style=""Sms"" Label=""#Sms"" ToolTip=""#Sms"">
    <Command Type=""Show"">
      <Parameter xsi:type=""ShowCommandParameter"">
        <Element>SmsInbox</Element>
      </Parameter>	
    </Command>
  </ServicesBarItem>

  <ServicesBarItem Style=""Vpn"" Label=""#Vpn"" ToolTip=""#Vpn"">
    <Command Type=""ManageVpn"">
      <Parameter xsi:type=""VpnCommandParameter"">
        <Action>Switch</Action>
      </Parameter>
    </Command>
  </ServicesBarItem>
  
  <ServicesBarItem Style=""Hotspots"" Label=""#Hotspots"" ToolTip=""#Hotspots"">
    <Command Type=""Navigate"">
      <Parameter xsi:type=""NavigateCommandParameter"">
        <CommandLine>http://hotspots.operator.example/</CommandLine>
      </Parameter>
    </Command>
  </ServicesBarItem>
  
  <ServicesBarItem Style=""Settings"" Label=""#Settings"" ToolTip=""#Settings"" AvailableOnFullView=""false"">
    <Command Type=""Show"">
      <Parameter xsi:type=""ShowCommandParameter"">
        <Element>Settings</Element>
      </Parameter>	
    </Command>
  </ServicesBarItem>
</ArrayOfServicesBarItem>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ServicesBarItems ServicesBar {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ServicesBarItems)(this["ServicesBar"]));
            }
        }
    }
}
