using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
    /// <summary>
    /// Dongle carrying the file to update.
    /// </summary>
    public class DongleCondition
    {
        /// <summary>
        /// Gets or sets the vendor id.
        /// </summary>
        /// <value>The vendor id.</value>
        [XmlAttribute]
        public string VendorId { get; set; }

        /// <summary>
        /// Gets or sets the product id.
        /// </summary>
        /// <value>The product id.</value>
        [XmlAttribute]
        public string ProductId { get; set; }
    }
}
