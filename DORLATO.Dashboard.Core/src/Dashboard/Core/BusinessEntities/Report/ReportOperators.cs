using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
    /// <summary>
    /// Report for scanned operators.
    /// </summary>
    public class ReportOperators : ReportElement
    {
        /// <summary>
        /// Gets or sets the current info.
        /// </summary>
        /// <value>
        /// The current info.
        /// </value>
        public ReportPartInfo CurrentInfo { get; set; }

        /// <summary>
        /// Gets or sets the list.
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        public List<NetworkOperator> List { get; set; }
    }
}
