/*
 * SMS counters for a report, each an integer XML attribute: received, sent, unsent, draft,
 * restored, soft-deleted, hard-deleted and imported, all starting at 0.
 */
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class ReportSmsStats
    {
        [XmlAttribute]
        public int Received { get; set; }

        [XmlAttribute]
        public int Sent { get; set; }

        [XmlAttribute]
        public int Unsent { get; set; }

        [XmlAttribute]
        public int Draft { get; set; }

        [XmlAttribute]
        public int Restored { get; set; }

        [XmlAttribute]
        public int SoftDeleted { get; set; }

        [XmlAttribute]
        public int HardDeleted { get; set; }

        [XmlAttribute]
        public int Imported { get; set; }
    }
}
