/*
 * Counts of switch proposals between Wi-Fi and 3G, made and accepted in each direction, plus the
 * client's switcher mode. All are XML attributes.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportSwitchInfo
    {
        [XmlAttribute()]
        public SwitcherMode ClientMode { get; set; }
        [XmlAttribute()]
        public int ToWifiProposalCount { get; set; }
        [XmlAttribute()]
        public int ToWifiProposalAccepted { get; set; }
        [XmlAttribute()]
        public int To3GProposalCount { get; set; }
        [XmlAttribute()]
        public int To3GProposalAccepted { get; set; }
    }
}
