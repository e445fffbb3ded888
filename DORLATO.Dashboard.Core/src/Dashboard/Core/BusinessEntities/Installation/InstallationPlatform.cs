/*
 * Describes one platform entry of an installation script, with the XML type name Platform.
 * Architecture, the flags and the version pattern are written as XML attributes. Of these
 * properties only Architecture uses the base SetProperty.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("Platform")]
    public partial class InstallationPlatform : InstallationGroup
    {
        private PlatformArchitecture _architecture;
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PlatformArchitecture Architecture
        {
            get { return _architecture; }
            set { SetProperty("Architecture", ref _architecture, value); }
        }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IncludePathInEquality { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsAutomatic { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string VersionPattern { get; set; }
        /// <summary>
        /// Left out of XML, so a deserialized platform has a null Path until code assigns it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string Path { get; set; }
    }
}
