/*
 * Radio and network conditions recorded for one part of a report, all serialized as XML
 * attributes.
 */
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class ReportPartInfo
    {
        [XmlAttribute]
        public int DataNetQuality { get; set; }

        [XmlAttribute]
        public int WifiNetQuality { get; set; }

        [XmlAttribute]
        public int HotspotNetQuality { get; set; }

        [XmlAttribute]
        public AccessTechnology CopsAccesTechnology { get; set; }

        [XmlAttribute]
        public RegistrationState CRegState { get; set; }

        [XmlAttribute]
        public string CRegLac { get; set; }

        [XmlAttribute]
        public string CRegCellInfo { get; set; }

        [XmlAttribute]
        public int OperatorCode { get; set; }

        [XmlAttribute]
        public string OwnerOperatorCode { get; set; }

        /// <summary>
        /// The three qualities start at -1 rather than 0, so a value that is never set stays
        /// distinguishable from a measured quality of 0.
        /// </summary>
        public ReportPartInfo()
        {
            WifiNetQuality = -1;
            HotspotNetQuality = -1;
            DataNetQuality = -1;
        }
    }
}
