/*
 * Environment section of a report, serialized entirely as XML attributes: operating system family
 * and version, client version, and the data device with its model.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    public class ReportEnvironnementInfo
    {
        [XmlAttribute]
        public PlatformID OSFamily { get; set; }

        [XmlAttribute]
        public string OSVersion { get; set; }

        [XmlAttribute]
        public string ClientVersion { get; set; }

        [XmlAttribute]
        public string DataDevice { get; set; }

        [XmlAttribute]
        public string DataDeviceModel { get; set; }
    }
}
