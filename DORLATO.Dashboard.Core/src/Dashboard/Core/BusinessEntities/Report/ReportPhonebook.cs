using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    /// <summary>
    /// Holds information for Phonebook items.
    /// </summary>
    public class ReportPhonebook
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is ready.
        /// </summary>
        /// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        public bool IsReady { get; set; }

        /// <summary>
        /// Gets or sets the items count.
        /// </summary>
        /// <value>The items count.</value>
        [XmlAttribute]
        public int ItemsCount { get; set; }
    }
}
