/*
 * Extends the registration snapshot with data, wifi and hotspot quality values. It keeps the
 * inherited Equals and GetHashCode, so two parts that differ only in these qualities compare equal
 * and hash alike.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    /// <summary>
    /// Registration information of a report, with the network qualities.
    /// </summary>
    public class ReportPartInfo : MobileRegistrationInfo
    {
        /// <summary>
        /// Gets or sets the quality of the data network.
        /// </summary>
        /// <value>
        /// The data network quality, -1 when unknown.
        /// </value>
        [XmlAttribute]
        public int DataNetQuality { get; set; }

        /// <summary>
        /// Gets or sets the quality of the wifi network.
        /// </summary>
        /// <value>
        /// The wifi network quality, -1 when unknown.
        /// </value>
        [XmlAttribute]
        public int WifiNetQuality { get; set; }

        /// <summary>
        /// Gets or sets the quality of the hotspot network.
        /// </summary>
        /// <value>
        /// The hotspot network quality, -1 when unknown.
        /// </value>
        [XmlAttribute]
        public int HotspotNetQuality { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPartInfo"/> class.
        /// </summary>
        public ReportPartInfo()
        {
            // All three qualities start at -1, the documented unknown value, so a part that was
            // never measured is not mistaken for a measured 0.
            this.WifiNetQuality = -1;
            this.HotspotNetQuality = -1;
            this.DataNetQuality = -1;
        }
    }
}
