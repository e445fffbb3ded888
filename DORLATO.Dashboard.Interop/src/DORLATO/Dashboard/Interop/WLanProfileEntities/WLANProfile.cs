using System.Xml.Serialization;

namespace DORLATO.Dashboard.Interop.WLanProfileEntities
{
    /// <summary>
    /// Root of a Windows WLAN profile (http://www.microsoft.com/networking/WLAN/profile/v1). The members follow the
    /// schema's order, which the profile store requires.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.microsoft.com/networking/WLAN/profile/v1")]
    [XmlRoot("WLANProfile", Namespace = "http://www.microsoft.com/networking/WLAN/profile/v1", IsNullable = false)]
    public class WLANProfile
    {
        public string name;

        [XmlElement("SSIDConfig")]
        public WLANProfileSSIDConfig[] SSIDConfig;

        public WLANProfileConnectionType connectionType;

        public WLANProfileConnectionMode connectionMode;

        /// <summary>
        /// connectionMode is optional in the schema: it is written only when this is set.
        /// </summary>
        [XmlIgnore]
        public bool connectionModeSpecified;

        public WLANProfileMSM MSM;
    }
}
