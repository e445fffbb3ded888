using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    /// <summary>
    /// Service Bar item group of report
    /// </summary>
    public class ReportServicesBarItems : ReportPhonebook
    {
        /// <summary>
        /// Gets or sets the list of ServicesBarItem.
        /// </summary>
        /// <value>The items.</value>
        public List<ServicesBarItem> Items { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is customized.
        /// </summary>
        /// <value><c>true</c> if this instance is customized; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        public bool IsCustomized { get; set; }
    }
}
