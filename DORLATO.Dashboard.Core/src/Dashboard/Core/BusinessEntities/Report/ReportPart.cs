/*
 * One segment of a report: main connection type, current bearer, info, and optional mobile data
 * and Wi-Fi entries. The constructor creates Info; Data and Wifi start null.
 */
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportPart : ReportElement
    {
        [XmlAttribute()]
        public MainConnectionType MainConnection { get; set; }
        [XmlAttribute()]
        public string CurrentBearer { get; set; }

        public ReportPartInfo Info { get; set; }
        public Report3G Data { get; set; }
        public ReportWifi Wifi { get; set; }

        public ReportPart()
            : base()
        {
            this.Info = new ReportPartInfo();
        }

        /// <summary>
        /// Same when connection type and bearer match and both entries are same by their own
        /// AreSame rules, where two nulls count as same. Info is not compared.
        /// </summary>
        public bool AreSame(ReportPart newPart)
        {
            return null != newPart
                && MainConnection == newPart.MainConnection
                && CurrentBearer == newPart.CurrentBearer
                && Report3G.AreSame(Data, newPart.Data)
                && ReportWifi.AreSame(Wifi, newPart.Wifi);
        }
    }
}
