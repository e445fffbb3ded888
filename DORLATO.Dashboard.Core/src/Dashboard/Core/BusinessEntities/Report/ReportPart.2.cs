/*
 * A report segment holding the current bearer, a part info created on construction, and optional
 * Data and Wifi reports.
 */
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class ReportPart:ReportElement
    {
       
        public ReportPart() : base()
        {
            Info = new ReportPartInfo();
        }

        [XmlAttribute]
        public string CurrentBearer { get; set; }

        public ReportPartInfo Info { get; set; }
        public Report3G Data { get; set; }
        public ReportWifi Wifi { get; set; }
        
        public bool AreSame(ReportPart newPart)
        {
            // True only when neither part has Data and this part's Wifi is non-null and matches
            // the new part's Wifi; two parts that both lack Wifi are not the same.
            return newPart != null && Data == null && newPart.Data == null && Wifi != null && Wifi.AreSame(newPart.Wifi);
        }
    }
}
