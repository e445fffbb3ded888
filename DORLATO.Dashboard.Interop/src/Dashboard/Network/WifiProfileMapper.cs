/*
 * Translates between the dashboard's WifiProfile and the WLANProfile classes that are serialized
 * as Windows WLAN profile XML. ToWifiProfile reads an existing profile into the app model through
 * the Remap overloads that take WLAN enum values. ToWlanProfileXml goes the other way through the
 * overloads that take app enum values, attaches the key, and serializes the result to text with
 * XmlSerializerHelper. The paired overloads share names and are chosen by argument type. The two
 * directions are not an exact round trip: unlisted values collapse to defaults, connection types
 * other than ess come back as IBSS, and the key is never read back.
 */
using DORLATO.Dashboard.Interop.WLanProfileEntities;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.DashBoard.Core.BusinessEntities;
using WifiProfile = DORLATO.Dashboard.Core.BusinessEntities.WifiProfile;
using WifiAuthenticationAlgorithm = DORLATO.Dashboard.Core.BusinessEntities.WifiAuthenticationAlgorithm;
using WifiCipherAlgorithm = DORLATO.Dashboard.Core.BusinessEntities.WifiCipherAlgorithm;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Converts between the app's profile model and the serializable Windows WLAN profile, in both
    /// directions.
    /// </summary>
    internal static class WifiProfileMapper
    {
        /// <summary>
        /// Only the first SSIDConfig and its first SSID are read; a profile without any throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static WifiProfile
            ToWifiProfile(WlanInterfaceInfo wlanInterfaceInfo, WLANProfile wlanProfile)
        {
            // Every connection type other than ess, including IBSS, is mapped to an ad hoc
            // network.
            var networkType = wlanProfile.connectionType == WLANProfileConnectionType.ess ? NetworkType.InfrastructureNetwork : NetworkType.AdHocNetwork;
            // Any connection mode other than auto, such as manual, reads as false.
            var isAutoConnect = wlanProfile.connectionMode == WLANProfileConnectionMode.auto;
            // Only authEncryption is read from the MSM security block; a sharedKey element is not
            // read, so the returned profile carries no key material.
            var security = wlanProfile.MSM.security.authEncryption;

            // ProfileName and Ssid are copied separately, so a profile whose name differs from its
            // SSID keeps both values.
            return new WifiProfile()
            {
                ProfileName = wlanProfile.name,
                Ssid = wlanProfile.SSIDConfig[0].SSID[0].name,
                InterfaceGuid = wlanInterfaceInfo.InterfaceGuid,
                NetworkType = networkType,
                IsAutoConnect = isAutoConnect,
                AuthAlgorithm = RemapAuthAlgorithm(security.authentication),
                CipherAlgorithm = RemapCipherAlgorithm(security.encryption)
            };
        }

        /// <summary>
        /// Unlisted ciphers fall back to None.
        /// </summary>
        private static WifiCipherAlgorithm RemapCipherAlgorithm(WLANProfileMSMSecurityAuthEncryptionEncryption encryption)
        {
            switch (encryption)
            {
                case WLANProfileMSMSecurityAuthEncryptionEncryption.none:
                    return WifiCipherAlgorithm.None;
                case WLANProfileMSMSecurityAuthEncryptionEncryption.WEP:
                    return WifiCipherAlgorithm.WEP;
                case WLANProfileMSMSecurityAuthEncryptionEncryption.WEP40:
                    return WifiCipherAlgorithm.WEP40;
                case WLANProfileMSMSecurityAuthEncryptionEncryption.WEP104:
                    return WifiCipherAlgorithm.WEP104;
                case WLANProfileMSMSecurityAuthEncryptionEncryption.TKIP:
                    return WifiCipherAlgorithm.TKIP;
                case WLANProfileMSMSecurityAuthEncryptionEncryption.AES:
                    return WifiCipherAlgorithm.AES;
                default:
                    return WifiCipherAlgorithm.None;
            }
        }

        /// <summary>
        /// Unlisted authentication methods fall back to Open, so this conversion can lose
        /// information.
        /// </summary>
        private static WifiAuthenticationAlgorithm RemapAuthAlgorithm(WLANProfileMSMSecurityAuthEncryptionAuthentication authentication)
        {
            switch (authentication)
            {
                case WLANProfileMSMSecurityAuthEncryptionAuthentication.open:
                    return WifiAuthenticationAlgorithm.Open;
                case WLANProfileMSMSecurityAuthEncryptionAuthentication.shared:
                    return WifiAuthenticationAlgorithm.SharedKey;
                case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA:
                    // In the WLAN profile schema, plain WPA and WPA2 are the 802.1X variants and
                    // the PSK values are the pre-shared-key variants, which is why they map to the
                    // Enterprise and Personal names.
                    return WifiAuthenticationAlgorithm.WpaEnterprise;
                case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPAPSK:
                    return WifiAuthenticationAlgorithm.WpaPersonal;
                case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2:
                    return WifiAuthenticationAlgorithm.Wpa2Enterprise;
                case WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2PSK:
                    return WifiAuthenticationAlgorithm.Wpa2Personal;
                default:
                    return WifiAuthenticationAlgorithm.Open;
            }
        }

        /// <summary>
        /// Any value other than InfrastructureNetwork gives IBSS.
        /// </summary>
        private static WLANProfileConnectionType RemapConnectionType(NetworkType networkType)
        {
            switch (networkType)
            {
                // Together with the ess test in ToWifiProfile, this makes ess and IBSS the only
                // connection types that survive a round trip unchanged.
                case NetworkType.InfrastructureNetwork:
                    return WLANProfileConnectionType.ess;
                case NetworkType.AdHocNetwork:
                default:
                    return WLANProfileConnectionType.IBSS;
            }
        }

        /// <summary>
        /// Maps the resolved auto-connect flag to connectionMode; ToWlanProfileXml also sets
        /// connectionModeSpecified, so the serializer writes the element for manual as well as
        /// auto.
        /// </summary>
        private static WLANProfileConnectionMode RemapConnectionMode(bool isAutoConnect)
        {
            return isAutoConnect ? WLANProfileConnectionMode.auto : WLANProfileConnectionMode.manual;
        }

        /// <summary>
        /// The inverse of the WLAN-to-app authentication overload: the six named values round trip,
        /// for example Wpa2Personal to WPA2PSK and back, and any other value is written as open.
        /// </summary>
        private static WLANProfileMSMSecurityAuthEncryptionAuthentication RemapAuthAlgorithm(WifiAuthenticationAlgorithm authentication)
        {
            switch (authentication)
            {
                case WifiAuthenticationAlgorithm.Open:
                    return WLANProfileMSMSecurityAuthEncryptionAuthentication.open;
                case WifiAuthenticationAlgorithm.SharedKey:
                    return WLANProfileMSMSecurityAuthEncryptionAuthentication.shared;
                case WifiAuthenticationAlgorithm.WpaEnterprise:
                    return WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA;
                case WifiAuthenticationAlgorithm.WpaPersonal:
                    return WLANProfileMSMSecurityAuthEncryptionAuthentication.WPAPSK;
                case WifiAuthenticationAlgorithm.Wpa2Enterprise:
                    return WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2;
                case WifiAuthenticationAlgorithm.Wpa2Personal:
                    return WLANProfileMSMSecurityAuthEncryptionAuthentication.WPA2PSK;
                default:
                    return WLANProfileMSMSecurityAuthEncryptionAuthentication.open;
            }
        }

        /// <summary>
        /// The inverse of the WLAN-to-app cipher overload: the six named values round trip, for
        /// example TKIP to TKIP and back, and any other value is written as none.
        /// </summary>
        private static WLANProfileMSMSecurityAuthEncryptionEncryption RemapCipherAlgorithm(WifiCipherAlgorithm encryption)
        {
            switch (encryption)
            {
                case WifiCipherAlgorithm.None:
                    return WLANProfileMSMSecurityAuthEncryptionEncryption.none;
                case WifiCipherAlgorithm.WEP:
                    return WLANProfileMSMSecurityAuthEncryptionEncryption.WEP;
                case WifiCipherAlgorithm.WEP40:
                    return WLANProfileMSMSecurityAuthEncryptionEncryption.WEP40;
                case WifiCipherAlgorithm.WEP104:
                    return WLANProfileMSMSecurityAuthEncryptionEncryption.WEP104;
                case WifiCipherAlgorithm.TKIP:
                    return WLANProfileMSMSecurityAuthEncryptionEncryption.TKIP;
                case WifiCipherAlgorithm.AES:
                    return WLANProfileMSMSecurityAuthEncryptionEncryption.AES;
                default:
                    return WLANProfileMSMSecurityAuthEncryptionEncryption.none;
            }
        }

        /// <summary>
        /// The profile name is the explicit ProfileName if set, otherwise the SSID; the
        /// isAutoConnect argument is only a default that the profile's own value overrides.
        /// </summary>
        public static string ToWlanProfileXml(WifiProfile wifiProfile, string key, bool isAutoConnect, out string profileName)
        {
            // An empty or null ProfileName falls back to the SSID, so the name written into the
            // XML and the out value are always the same string.
            if (string.IsNullOrEmpty(wifiProfile.ProfileName))
            {
                profileName = wifiProfile.Ssid;
            }
            else
            {
                profileName = wifiProfile.ProfileName;
            }

            // A null IsAutoConnect leaves the argument in force: for example, null on the profile
            // with isAutoConnect true gives auto, while false on the profile gives manual whatever
            // the argument says.
            if (wifiProfile.IsAutoConnect.HasValue)
            {
                isAutoConnect = wifiProfile.IsAutoConnect.Value;
            }

            // Builds exactly one SSIDConfig holding one SSID, the shape ToWifiProfile relies on
            // when it reads index 0 of both arrays.
            var wlanProfile = new WLANProfile()
            {
                name = profileName,
                connectionType = RemapConnectionType(wifiProfile.NetworkType),
                connectionModeSpecified = true,
                connectionMode = RemapConnectionMode(isAutoConnect),
                SSIDConfig = new WLANProfileSSIDConfig[]
                {
                    new WLANProfileSSIDConfig()
                    {
                        SSID = new WLANProfileSSIDConfigSSID[] { new WLANProfileSSIDConfigSSID() { name = wifiProfile.Ssid } }
                    }
                },
                MSM = new WLANProfileMSM()
                {
                    security = new WLANProfileMSMSecurity()
                    {
                        authEncryption = new WLANProfileMSMSecurityAuthEncryption()
                        {
                            authentication = RemapAuthAlgorithm(wifiProfile.AuthAlgorithm),
                            encryption = RemapCipherAlgorithm(wifiProfile.CipherAlgorithm)
                        }
                    }
                }
            };

            // A sharedKey element is added only for a cipher other than None; plain WEP uses the
            // key as a network key, WEP40, WEP104 and others as a pass phrase.
            if (wifiProfile.CipherAlgorithm != WifiCipherAlgorithm.None)
            {
                // The key type is chosen from the app cipher on the profile, not from the mapped
                // WLAN encryption value.
                WLANProfileMSMSecuritySharedKeyKeyType keyType;
                if (wifiProfile.CipherAlgorithm == WifiCipherAlgorithm.WEP)
                {
                    keyType = WLANProfileMSMSecuritySharedKeyKeyType.networkKey;
                }
                else
                {
                    keyType = WLANProfileMSMSecuritySharedKeyKeyType.passPhrase;
                }

                // keyMaterial is set to the key exactly as passed; this method neither checks nor
                // transforms it.
                wlanProfile.MSM.security.sharedKey = new WLANProfileMSMSecuritySharedKey() { keyMaterial = key, keyType = keyType };
            }

            // The serialized XML text is the result; profileName has already been assigned for the
            // caller on both branches above.
            return XmlSerializerHelper.SerializeText(wlanProfile);
        }
    }
}
