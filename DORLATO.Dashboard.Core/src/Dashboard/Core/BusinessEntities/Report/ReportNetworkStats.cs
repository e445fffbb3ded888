/*
 * Holds the bytes uploaded and downloaded over a period, written as XML attributes, and two
 * connection snapshots that stay in memory.
 */
using System.Xml.Serialization;

using DORLATO.Dashboard.Core.BusinessEntities.Report;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportNetworkStats : ReportElement
    {
        [XmlIgnore()]
        public MinimalConnectionStats StartStats { get; set; }
        [XmlIgnore()]
        public MinimalConnectionStats EndStats { get; set; }
        [XmlAttribute()]
        public long Upload { get; set; }
        [XmlAttribute()]
        public long Download { get; set; }


        public override void Validate()
        {
            // Runs only when both snapshots exist; otherwise Upload and Download keep their
            // earlier values. For example, 1,000 bytes sent at start and 5,000 at end gives Upload
            // 4,000.
            if (null != StartStats && null != EndStats)
            {
                Upload = EndStats.TotalBytesSent - StartStats.TotalBytesSent;
                Download = EndStats.TotalBytesReceived - StartStats.TotalBytesReceived;
            }

            base.Validate();
        }
    }
}
