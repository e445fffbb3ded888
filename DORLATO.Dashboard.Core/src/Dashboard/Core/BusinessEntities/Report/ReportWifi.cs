/*
 * Report entry for a Wi-Fi connection: traffic stats, access point MAC and SSID, and the
 * authentication and cipher settings, written as XML attributes. Validate computes the stats
 * before the base validation runs.
 */
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportWifi : ReportElement
    {
        public ReportNetworkStats Stats { get; set; }
        [XmlAttribute()]
        public string AccessPointMac { get; set; }
        [XmlAttribute()]
        public string AccessPointSsid { get; set; }
        [XmlAttribute()]
        public AuthenticationMode AuthMode { get; set; }
        [XmlAttribute()]
        public WifiAuthenticationAlgorithm AuthAlgorithm { get; set; }
        [XmlAttribute()]
        public WifiCipherAlgorithm CipherAlgorithm { get; set; }

        public ReportWifi()
            : base()
        {
            Stats = new ReportNetworkStats();
        }

        public override void Validate()
        {
            Stats.Validate();
            base.Validate();
        }

        /// <summary>
        /// The same reference, including two nulls, counts as same; otherwise the instance form
        /// decides.
        /// </summary>
        public static bool AreSame(ReportWifi first, ReportWifi second)
        {
            return ReferenceEquals(first, second)
                || (first != null && first.AreSame(second));
        }

        public bool AreSame(ReportWifi report)
        {
            // Compares only AccessPointMac. Two reports with a null MAC count as same, unlike the
            // empty-Guid rule in Report3G.
            return null != report && AccessPointMac == report.AccessPointMac;
        }
    }
}
