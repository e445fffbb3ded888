/*
 * Switching counters for a report, each written as an XML attribute: the client's switcher mode
 * and, for Wi-Fi and for 3G, how many switch proposals were made and how many accepted.
 */
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class ReportSwitchInfo
    {
        [XmlAttribute]
        public SwitcherMode ClientMode { get; set; }
        
        [XmlAttribute]
        public int ToWifiProposalCount { get; set; }
        
        [XmlAttribute]
        public int ToWifiProposalAccepted { get; set; }
        
        [XmlAttribute]
        public int To3GProposalCount { get; set; }
        
        [XmlAttribute]
        public int To3GProposalAccepted { get; set; }
    }
}
