/*
 * Report elements for a 3G session and, through the derived class, for a Wi-Fi session. Both
 * create their network statistics at construction, so Stats is not null unless something later
 * replaces it.
 */
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class Report3G : ReportElement
    {
        public ReportNetworkStats Stats { get; set; }

        public Report3G()
        {
            Stats = new ReportNetworkStats();
        }

        /// <summary>
        /// Validates the statistics first, then runs the base element's own validation.
        /// </summary>
        public override void Validate()
        {
            Stats.Validate();
            base.Validate();
        }
    }

    public class ReportWifi : Report3G
    {
        /// <summary>
        /// Gets or sets the access point bssid.
        /// </summary>
        /// <value>The ap bssid.</value>
        [XmlAttribute]
        public string AccessPointMac { get; set; }

        /// <summary>
        /// Gets or sets the access point ssid.
        /// </summary>
        /// <value>The ap ssid.</value>
        [XmlAttribute]
        public string AccessPointSsid { get; set; }

        [XmlAttribute]
        public AuthenticationMode AuthMode { get; set; }

        [XmlAttribute]
        public WifiAuthenticationAlgorithm AuthAlgorithm { get; set; }

        [XmlAttribute]
        public WifiCipherAlgorithm CipherAlgorithm { get; set; }

        /// <summary>
        /// Two Wi-Fi reports count as the same access point when their MAC strings match exactly.
        /// SSID and security settings are ignored, and a null argument gives false.
        /// </summary>
        public bool AreSame(ReportWifi reportWifi)
        {
            if (reportWifi == null) return false;
            return this.AccessPointMac == reportWifi.AccessPointMac;
        }
    }
}
