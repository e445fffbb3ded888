using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.WLanProfileEntities
{
    [XmlType(AnonymousType = true, Namespace = "http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileMSMSecuritySharedKey
    {
        public WLANProfileMSMSecuritySharedKeyKeyType keyType;

        /// <summary>
        /// Required by the schema; false: keyMaterial is plain text.
        /// </summary>
        [XmlElement("protected")]
        public bool @protected;

        public string keyMaterial;
    }
}
