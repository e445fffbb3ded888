/*
 * Describes the client environment for a report: OS family and version, client version, data
 * device and model, culture name, and whether reports are on. All are XML attributes.
 */
using System;
using System.Xml.Serialization;

using DORLATO.Dashboard.Core.BusinessEntities.Report;
namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    public class ReportEnvironmentInfo
    {
        [XmlAttribute()]
        public PlatformID OSFamily { get; set; }
        [XmlAttribute()]
        public string OSVersion { get; set; }
        [XmlAttribute()]
        public string ClientVersion { get; set; }

        [XmlAttribute()]
        public string DataDevice { get; set; }
        [XmlAttribute()]
        public string DataDeviceModel { get; set; }
        [XmlAttribute()]
        public string CultureInfoName { get;  set; }
        [XmlAttribute()]
        public bool ReportsActivated { get; set; }


        /// <summary>
        /// Uses only DataDeviceModel, which Equals also compares, so equal instances hash alike. A
        /// null model gives 0.
        /// </summary>
        public override int GetHashCode()
        {
            return null != DataDeviceModel ? DataDeviceModel.GetHashCode() : 0;
        }

        /// <summary>
        /// Compares the OS, client and device fields only. Two instances that differ just in
        /// CultureInfoName or ReportsActivated count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as ReportEnvironmentInfo;
            if (o == null)
                return false;
            return o.OSFamily == this.OSFamily
                && o.OSVersion == this.OSVersion
                && o.ClientVersion == this.ClientVersion
                && o.DataDevice == this.DataDevice
                && o.DataDeviceModel == this.DataDeviceModel;
        }
    }
}
