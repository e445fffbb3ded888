/*
 * Flat set of SMS counters, each written as an integer XML attribute named after its property; all
 * start at zero and nothing here relates one counter to another.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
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
        [XmlAttribute]
        public int Updated { get; set; }
    }
}
