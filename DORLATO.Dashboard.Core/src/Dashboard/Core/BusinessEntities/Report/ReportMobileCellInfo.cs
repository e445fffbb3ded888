/*
 * Adds a timestamp to the registration and network quality data of a report part.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    /// <summary>
    /// Information report needed for all mobile cell info quality item.
    /// </summary>
    public class ReportMobileCellInfo : ReportPartInfo
    {
        /// <summary>
        /// Gets or sets the date of the report.
        /// </summary>
        /// <value>
        /// The date of the report.
        /// </value>
        [XmlAttribute]
        public DateTime Date { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportMobileCellInfo"/> class.
        /// </summary>
        public ReportMobileCellInfo()
        {
            // Stamped with local time when the object is built. Deserialization runs this
            // constructor first and then overwrites the value with the stored one.
            this.Date = DateTime.Now;
        }
    }
}
