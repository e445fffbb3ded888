/*
 * Report entry for a mobile data connection: traffic stats, connection type and an identifier that
 * isn't written to XML. Validate computes the stats before the base validation runs.
 */
using System;
using System.Xml.Serialization;

using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class Report3G : ReportElement
    {
        public ReportNetworkStats Stats { get; set; }
        [XmlAttribute()]
        public MobileConnectionType ConnectionType { get; set; }

        [XmlIgnore()]
        public Guid Identifier { get; set; }

        public Report3G()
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
        /// Two nulls or the same reference count as same. Otherwise the instance form decides.
        /// </summary>
        public static bool AreSame(Report3G first, Report3G second)
        {
            return ReferenceEquals(first, second)
                || (first != null && first.AreSame(second));
        }

        public bool AreSame(Report3G report)
        {
            // Matches on Identifier only. Guid.Empty never matches, even against another
            // Guid.Empty.
            return null != report && Identifier != Guid.Empty && Identifier == report.Identifier;
        }
    }
}
