/*
 * XML serializer node whose name field becomes the name element inside an SSID element.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.WLanProfileEntities
{
    [XmlType(AnonymousType = true, Namespace = "http://www.microsoft.com/networking/WLAN/profile/v1")]
    public class WLANProfileSSIDConfigSSID
    {
        public string name;
    }
}
