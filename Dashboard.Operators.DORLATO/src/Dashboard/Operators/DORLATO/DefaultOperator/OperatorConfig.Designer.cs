#pragma warning disable

namespace Dashboard.Operators.DORLATO.DefaultOperator {
    using System;
    
    
    /// <summary>
    /// Classe de paramètres fortement typée.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed partial class OperatorConfig : global::System.Configuration.ApplicationSettingsBase {
        public OperatorConfig() {
        }
        private static OperatorConfig defaultInstance = ((OperatorConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new OperatorConfig())));
        public static OperatorConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/Dashboard.Operators.DORLATO;component/Resources/DefaultPub.jpg")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string DefaultAdvertisement {
            get {
                return ((string)(this["DefaultAdvertisement"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("/Dashboard.Operators.DORLATO;component/Resources/Logo.png")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public string Logo {
            get {
                return ((string)(this["Logo"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfServicesBarItem xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance" +
            "\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <ServicesBarItem Sty" +
            "le=\"Navigation\" Label=\"#Web\" ToolTip=\"#WebDorlato\" AvailableOnLightView=\"false" +
            "\">\r\n    <Command Type=\"Navigate\">\r\n      <Parameter xsi:type=\"NavigateC" +
            "ommandParameter\">\r\n        <CommandLine>http://www.operator.example/fr/adsl.jsp" +
            "</CommandLine>\r\n      </Parameter>\r\n    </Command>\r\n  </ServicesBarItem" +
            ">\r\n  \r\n  <ServicesBarItem Style=\"Sms\" Label=\"#Sms\" ToolTip=\"#Sms\">\r\n   " +
            " <Command Type=\"Show\">\r\n      <Parameter xsi:type=\"ShowCommandParamete" +
            "r\">\r\n        <Element>SmsInbox</Element>\r\n      </Parameter>\t\r\n    </" +
            "Command>\r\n  </ServicesBarItem>\r\n  \r\n  <ServicesBarItem Style=\"Vpn\" Lab" +
            "el=\"#Vpn\" ToolTip=\"#Vpn\">\r\n    <Command Type=\"ManageVpn\">\r\n      <Parame" +
            "ter xsi:type=\"VpnCommandParameter\">\r\n        <Action>Switch</Action>\r\n" +
            "      </Parameter>\r\n    </Command>\r\n  </ServicesBarItem>\r\n  \r\n  <Service" +
            "sBarItem Style=\"Settings\" Label=\"#Settings\" ToolTip=\"#Settings\" AvailableOn" +
            "FullView=\"false\">\r\n    <Command Type=\"Show\">\r\n      <Parameter xsi:type=\"" +
            "ShowCommandParameter\">\r\n        <Element>Settings</Element>\r\n      </Par" +
            "ameter>\t\r\n    </Command>\r\n  </ServicesBarItem>\r\n</ArrayOfServicesBarItem>")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ServicesBarItems ServicesBar {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ServicesBarItems)(this["ServicesBar"]));
            }
        }
    }
}

#pragma warning restore
