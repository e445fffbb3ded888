using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    /// <summary>
    /// Contains infos on the current offer of the user.
    /// </summary>
    /// <example>
    /// Code exemple :
    /// <code>
    ///   <![CDATA[
    ///   <OfferParameters>
    ///       <Offer Label="PAY_AS_YOU_GO" Type="121" Msisdn="0600000001" />
    ///   </OfferParameters>]]>
    /// </code>
    /// </example>
    public class OfferInfo
    {
        /// <summary>
        /// Gets or sets the label of the contracted offer.
        /// </summary>
        [XmlAttribute]
        public string Label { get; set; }

        /// <summary>
        /// Gets or sets the public identifier of the contracted offer.
        /// </summary>
        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the MSISDN used for the contract, hence identifying the account.
        /// It cannot be obtained from SIM informations because the Msisdn linked to the SIM can change.
        /// </summary>
        [XmlAttribute]
        public string Msisdn { get; set; }
    }
}
