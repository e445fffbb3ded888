namespace DORLATO.Dashboard.Service.Router.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class RoutesSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static RoutesSettings defaultInstance = ((RoutesSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RoutesSettings())));
        
        public static RoutesSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Enabled {
            get {
                return ((bool)(this["Enabled"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RestrictedModeEnabled {
            get {
                return ((bool)(this["RestrictedModeEnabled"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Service.Router.BusinessEntities.RouteDestination[] RestrictedRoutes {
            get {
                return ((global::DORLATO.Dashboard.Service.Router.BusinessEntities.RouteDestination[])(this["RestrictedRoutes"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3" +
            ".org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" />")]
        public global::System.Collections.Specialized.StringCollection PingTest {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["PingTest"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool NoLoopbackPingTest {
            get {
                return ((bool)(this["NoLoopbackPingTest"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfExNetworkInterfaceType xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <ExNetworkInterfaceType>GigabitEthernet</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>Ethernet</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>Fddi</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>FastEthernetFx</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>FastEthernetT</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>Wwanpp</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>Wwanpp2</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>Ppp</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>Wireless80211</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>Ethernet3Megabit</ExNetworkInterfaceType>
  <ExNetworkInterfaceType>GenericModem</ExNetworkInterfaceType>
</ArrayOfExNetworkInterfaceType>")]
        public global::DORLATO.Dashboard.Core.BusinessEntities.ExNetworkInterfaceType[] NetworkPreferences {
            get {
                return ((global::DORLATO.Dashboard.Core.BusinessEntities.ExNetworkInterfaceType[])(this["NetworkPreferences"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::DORLATO.Dashboard.Service.Router.BusinessEntities.NetworkAddress[] AuthorizedIps {
            get {
                return ((global::DORLATO.Dashboard.Service.Router.BusinessEntities.NetworkAddress[])(this["AuthorizedIps"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection IgnoredAdaptersRegex {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["IgnoredAdaptersRegex"]));
            }
        }
    }
}
