/*
 * Wi-Fi profile record read from and written to XML, mostly as attributes, that implements
 * IWifiProfile with ProfileName mirroring Ssid. Two derived flags, SupportsAuthentication and
 * IsSecurityEnabled, summarize it from its fields. Identity is the Ssid and SsidPattern pair
 * compared without regard to case, and GetHashCode is kept consistent with that.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class WifiConnectionInfo : IWifiProfile
    {
        private WifiAuthenticationAlgorithm _authAlgorithm;
        private WifiCipherAlgorithm _cipher;

        #region Properties

        [XmlAttribute]
        public string Ssid { get; set; }

        [XmlAttribute]
        public string SsidPattern { get; set; }

        [XmlAttribute]
        public string Vendor { get; set; }

        [XmlIgnore]
        public string ProfileName
        {
            // Not serialized; it follows Ssid, including when Ssid is null.
            get { return Ssid; }
        }

        /// <summary>
        /// XmlSerializer omits an attribute equal to its DefaultValue and leaves the property
        /// untouched on read, so the constructor must assign the same value for a round trip to
        /// restore it; the same holds for AuthAlgorithm and CipherAlgorithm.
        /// </summary>
        [DefaultValue(NetworkType.Infrastructure)]
        [XmlAttribute]
        public NetworkType NetworkType { get; set; }

        [XmlAttribute]
        public ProfileType Type { get; set; }

        [XmlAttribute]
        public string Authenticator { get; set; }

        [XmlAttribute]
        public string UserNameFormat { get; set; }

        [DefaultValue(WifiAuthenticationAlgorithm.Open)]
        [XmlAttribute]
        public WifiAuthenticationAlgorithm AuthAlgorithm { get { return _authAlgorithm; } set { _authAlgorithm = value; } }

        [DefaultValue(WifiCipherAlgorithm.None)]
        [XmlAttribute]
        public WifiCipherAlgorithm CipherAlgorithm { get { return _cipher; } set { _cipher = value; } }

        [XmlAttribute]
        public double Cost { get; set; }

        /// <summary>
        /// Both logo paths are XmlIgnore, so they are never written and come back null after
        /// deserialization.
        /// </summary>
        [XmlIgnore]
        public string SsidLogo { get; set; }

        [XmlIgnore]
        public string GroupLogo { get; set; }

        [XmlAttribute]
        public string ToolTip { get; set; }

        [XmlAttribute]
        public string Forbidden { get; set; }

        [XmlIgnore]
        public bool SupportsAuthentication
        {
            // True for Partner or Corporate profiles whatever the Authenticator, and for any other
            // type only once Authenticator is non-empty.
            get { return Type == ProfileType.Partner || Type == ProfileType.Corporate || !string.IsNullOrEmpty(Authenticator); }
        }

        [XmlIgnore]
        public bool IsSecurityEnabled
        {
            // Both conditions are needed: a non-Open auth algorithm with cipher None, or the
            // reverse, counts as not secured.
            get { return CipherAlgorithm != WifiCipherAlgorithm.None && AuthAlgorithm != WifiAuthenticationAlgorithm.Open; }
        }

        #endregion

        /// <summary>
        /// These values match the DefaultValue attributes above, which XML round trips depend on.
        /// </summary>
        public WifiConnectionInfo()
        {
            AuthAlgorithm = WifiAuthenticationAlgorithm.Open;
            CipherAlgorithm = WifiCipherAlgorithm.None;
            NetworkType = NetworkType.Infrastructure;
        }

        public override bool Equals(object obj)
        {
            var other = obj as WifiConnectionInfo;
            // Null or an object of another type is never equal.
            if (other == null) return false;

            // Vendor, Cost, Type and the other fields play no part, and two null values compare
            // equal, so two profiles with neither field set are equal.
            return (string.Equals(other.Ssid, Ssid, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(other.SsidPattern, SsidPattern, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// This sums case-insensitive hash codes, as Equals ignores case. So "Home" and
        /// "HOME" are equal and hash the same, which matters for any use of this type as
        /// a dictionary or set key.
        /// </summary>
        public override int GetHashCode()
        {
            int ret = 0;
            if (Ssid != null) ret += StringComparer.OrdinalIgnoreCase.GetHashCode(Ssid);
            if (SsidPattern != null) ret += StringComparer.OrdinalIgnoreCase.GetHashCode(SsidPattern);
            return ret;
        }
    }
}
