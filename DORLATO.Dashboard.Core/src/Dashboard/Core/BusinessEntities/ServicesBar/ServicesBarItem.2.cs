namespace DORLATO.DashBoard.Core.BusinessEntities.ServicesBar
{
    using System.Xml.Serialization;

    /// <summary>
    /// Provides destription for single sercie.
    /// </summary>
    public class ServicesBarItem
    {
        /// <summary>
        /// Display type of the service
        /// </summary>
        [XmlAttribute]
        public ServicesBarItemStyle Style { get; set; }

        /// <summary>
        /// Command to run after click on service
        /// </summary>
        public ServicesBarItemCommand Command { get; set; }
    }
}
