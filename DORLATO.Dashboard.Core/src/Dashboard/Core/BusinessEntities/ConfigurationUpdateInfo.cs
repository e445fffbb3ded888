namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System.Xml.Serialization;

    /// <summary>
    /// Business entity class (serializable) to represent XML configuration updates.
    /// </summary>
    public class ConfigurationUpdateInfo : UpdateInfo
    {
        /// <summary>
        /// Gets or sets the APN name that will be temporarily activated in case if connectivity lost.
        /// Cannot be detailed apn name.
        /// </summary>
        public string ActivateBackupApn { get; set; }

        /// <summary>
        /// Operator's tariff.
        /// </summary>
        public MobileOffer Offer { get; set; }

        /// <summary>
        /// Gets or sets data push notification interval.
        /// </summary>
        public int PushInterval { get; set; }

        /// <summary>
        /// Gets a value (bool) indicating wether configuration data for PC is empty or not.
        /// </summary>
        [XmlIgnore]
        public override bool IsEmpty
        {
            get
            {
                // Configuration updates always count as non-empty, so one is never skipped for
                // lacking content.
                return false;
            }
        }
    }
}
