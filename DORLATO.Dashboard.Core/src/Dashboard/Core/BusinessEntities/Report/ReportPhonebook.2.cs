namespace DORLATO.DashBoard.Core.BusinessEntities.Report
{
    using System.Xml.Serialization;

    /// <summary>
    /// Represents report about aggregated phonebook from all SIM.
    /// </summary>
    public class ReportPhonebook
    {
        /// <summary>
        /// Gets or sets aggregated items count of phonebook from all SIMs a have phonebook property.
        /// </summary>
        [XmlAttribute]
        public int ItemsCount { get; set; }

        /// <summary>
        /// Indicates whether all SIM's phonebooks has been loaded and now is aggregated.
        /// </summary>
        [XmlAttribute]
        public bool IsReady { get; set; }
    }
}
