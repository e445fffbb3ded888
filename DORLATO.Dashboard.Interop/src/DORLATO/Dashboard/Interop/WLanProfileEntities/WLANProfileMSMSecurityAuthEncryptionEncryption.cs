using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.WLanProfileEntities
{
    /// <summary>
    /// The schema's none, WEP, TKIP and AES, plus the WEP key sizes that the application's model
    /// names; a profile read from Windows never holds those two.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.microsoft.com/networking/WLAN/profile/v1")]
    public enum WLANProfileMSMSecurityAuthEncryptionEncryption
    {
        none,
        WEP,
        TKIP,
        AES,
        WEP40,
        WEP104,
    }
}
