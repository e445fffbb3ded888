/*
 * Serializable installation question that XmlSerializer writes as an "Ask" element. Its four
 * settings, three flags and a popup link text, are stored as XML attributes alongside whatever
 * InstallationQuestion carries.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [Serializable, XmlType("Ask")]
    public class InstallationAsk : InstallationQuestion
    {
        #region Properties

        /// <summary>
        /// A bool attribute left out of the XML stays false after reading.
        /// </summary>
        [XmlAttribute]
        public bool DefaultIsYes
        {
            get;
            set;
        }

        [XmlAttribute]
        public bool FormatText
        {
            get;
            set;
        }

        [XmlAttribute]
        public bool IsPopup
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null when the attribute is absent.
        /// </summary>
        [XmlAttribute]
        public string PopupLinkText
        {
            get;
            set;
        }

        #endregion
    }
}
