namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    /// <summary>
    /// Configuration infos on the offer of the user.
    /// It will be serialized in the remoteConfiguration.xml file.
    /// It will be used as a custom section of the Dashboard&apos;s configuration file.
    /// </summary>
    public class OfferParametersConfiguration : BaseConfiguration
    {
        /// <summary>
        /// Gets or sets the offer described by OfferInfo.
        /// </summary>
        public OfferInfo Offer { get; set; }
    }
}
