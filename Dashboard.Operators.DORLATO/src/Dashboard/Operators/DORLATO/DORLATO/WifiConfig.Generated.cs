/*
 * Provides the list of Wi-Fi profiles treated as corporate, through IWifiConfiguration. The single
 * setting is read through the ApplicationSettingsBase indexer. It comes from the config file if
 * that file defines CorporateProfiles, and otherwise from the XML default on the attribute. Being
 * application-scoped, it has only a getter.
 */
namespace DashBoard.Operators.DORLATO.DORLATO {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class WifiConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IWifiConfiguration {
        
        /// <summary>
        /// Created during type initialisation and wrapped by Synchronized. The base class
        /// serialises concurrent reads of CorporateProfiles, and all callers share this one object.
        /// </summary>
        private static WifiConfig defaultInstance = ((WifiConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WifiConfig())));
        
        public static WifiConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The XML default deserializes into a WifiProfile array of 7 entries. In each entry,
        /// ProfileName equals Ssid, NetworkType is Infrastructure, AuthAlgorithm is Open,
        /// CipherAlgorithm is None and IsSecurityEnabled is false, so none of them carries a key. A
        /// config-file override replaces the whole array rather than adding to it. To add a
        /// network, the override must also repeat every existing WifiProfile element.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfWifiProfile xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n      <WifiProfile>\r\n       <ProfileName>Neuf WiFi</ProfileName>\r\n       <Ssid>Neuf WiFi</Ssid>\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <ProfileName>Neuf WiFi FON</ProfileName>\r\n       <Ssid>Neuf WiFi FON</Ssid>\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <ProfileName>DORLATO WiFi</ProfileName>\r\n       <Ssid>DORLATO WiFi</Ssid>\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <ProfileName>DORLATO WiFi Public</ProfileName>\r\n       <Ssid>DORLATO WiFi Public</Ssid>\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <ProfileName>DORLATO WiFi Gares</ProfileName>\r\n       <Ssid>DORLATO WiFi Gares</Ssid>\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <ProfileName>DORLATO WiFi FON</ProfileName>\r\n       <Ssid>DORLATO WiFi FON</Ssid>\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <ProfileName>WiFi Partenaires</ProfileName>\r\n       <Ssid>WiFi Partenaires</Ssid>\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n     </ArrayOfWifiProfile>")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[] CorporateProfiles {
            // The cast throws InvalidCastException if the stored value is not a WifiProfile array.
            get {
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[])(this["CorporateProfiles"]));
            }
        }
    }
}
