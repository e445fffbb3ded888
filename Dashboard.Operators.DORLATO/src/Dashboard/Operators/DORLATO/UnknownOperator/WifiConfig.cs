/*
 * Supplies a fixed list of corporate Wi-Fi profiles through the IWifiConfiguration interface,
 * backed by the .NET application settings system. A single shared instance, reached through
 * Default, reads the CorporateProfiles setting from the application configuration. When the
 * configuration holds no value, it falls back to the embedded XML default. The list is
 * application-scoped, so callers can read it but not change it at run time.
 */
namespace DashBoard.Operators.DORLATO.UnknownOperator {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class WifiConfig : global::System.Configuration.ApplicationSettingsBase, global::DORLATO.DashBoard.Core.Interfaces.IWifiConfiguration {
        
        /// <summary>
        /// The instance is wrapped with Synchronized, so reads from several threads go through a
        /// thread-safe wrapper. It is built once, when the type is first used.
        /// </summary>
        private static WifiConfig defaultInstance = ((WifiConfig)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WifiConfig())));
        
        /// <summary>
        /// All callers share this one wrapped instance, so they all see the same loaded values.
        /// </summary>
        public static WifiConfig Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The default holds seven profiles, and each one uses Open authentication, no cipher and
        /// IsSecurityEnabled false. It applies only when the configuration file has no
        /// CorporateProfiles entry; otherwise that entry replaces the whole array rather than
        /// merging with it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<ArrayOfWifiProfile xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:" +
            "xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n      <WifiProfile>\r\n       <ProfileName>" +
            "Neuf WiFi</ProfileName>\r\n       <Ssid>Neuf WiFi</Ssid>\r\n       <NetworkType>" +
            "Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorithm>\r\n  " +
            "     <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>false</" +
            "IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <Pro" +
            "fileName>Neuf WiFi FON</ProfileName>\r\n       <Ssid>Neuf WiFi FON</Ssid>\r\n    " +
            "   <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlg" +
            "orithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEna" +
            "bled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n  " +
            "     <ProfileName>DORLATO WiFi</ProfileName>\r\n       <Ssid>DORLATO WiFi</Ssid>\r\n       " +
            "<NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlgorit" +
            "hm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled>f" +
            "alse</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <" +
            "ProfileName>DORLATO WiFi Public</ProfileName>\r\n       <Ssid>DORLATO WiFi Public</Ssid>\r\n" +
            "       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</Aut" +
            "hAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEn" +
            "abled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n   " +
            "    <ProfileName>DORLATO WiFi Gares</ProfileName>\r\n       <Ssid>DORLATO WiFi Gares</Ssid>" +
            "\r\n       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</" +
            "AuthAlgorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurity" +
            "Enabled>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n   " +
            "    <ProfileName>DORLATO WiFi FON</ProfileName>\r\n       <Ssid>DORLATO WiFi FON</Ssid>\r\n   " +
            "    <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</AuthAlg" +
            "orithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnabled" +
            ">false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n      <WifiProfile>\r\n       <" +
            "ProfileName>WiFi Partenaires</ProfileName>\r\n       <Ssid>WiFi Partenaires</Ssid>\r\n" +
            "       <NetworkType>Infrastructure</NetworkType>\r\n       <AuthAlgorithm>Open</Auth" +
            "Algorithm>\r\n       <CipherAlgorithm>None</CipherAlgorithm>\r\n       <IsSecurityEnab" +
            "led>false</IsSecurityEnabled>\r\n      </WifiProfile>\r\n     </ArrayOfWifiProfile>")]
        public global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[] CorporateProfiles {
            get {
                // The indexer key must match the property name, because the settings provider
                // stores and looks up values by that name. The first read loads and converts the
                // value, and later reads return the cached result. If the stored value cannot
                // become a WifiProfile array, the cast throws.
                return ((global::DORLATO.DashBoard.Core.BusinessEntities.WifiProfile[])(this["CorporateProfiles"]));
            }
        }
    }
}
