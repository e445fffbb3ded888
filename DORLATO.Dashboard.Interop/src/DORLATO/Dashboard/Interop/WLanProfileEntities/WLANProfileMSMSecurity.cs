/*
 * XML serializer node holding the authentication and encryption pair and then the optional shared
 * key, written in that element order.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.WLanProfileEntities
{
    [XmlType(AnonymousType = true, Namespace = "http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileMSMSecurity
    {
        public WLANProfileMSMSecurityAuthEncryption authEncryption;

        /// <summary>
        /// Optional: null writes no sharedKey element.
        /// </summary>
        public WLANProfileMSMSecuritySharedKey sharedKey;
    }
}
