/*
 * Report entry recording how many bytes went up and down during a span. The two snapshots are not
 * serialized; Validate turns them into the Upload and Download attributes before the base
 * validation runs.
 */
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class ReportNetworkStats : ReportElement
    {
        [XmlIgnore]
        public MinimalConnectionStats StartStats { get; set; }

        [XmlIgnore]
        public MinimalConnectionStats EndStats { get; set; }

        [XmlAttribute]
        public long Upload { get; set; }

        [XmlAttribute]
        public long Download { get; set; }

        public override void Validate()
        {
            if (StartStats != null && EndStats != null)
            {
                // Plain subtraction with no clamping, so a counter that fell between the snapshots
                // gives a negative value. With only one snapshot set, the earlier Upload and
                // Download stay.
                Upload = EndStats.TotalBytesSent - StartStats.TotalBytesSent;
                Download = EndStats.TotalBytesReceived - StartStats.TotalBytesReceived;
            }
            base.Validate();
        }
    }
}
