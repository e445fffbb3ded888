/*
 * Describes an installation script with the XML type name Script. It lists product ids, instance
 * patterns and platforms, written as XML array items named Id, Pattern and Platform, and has a
 * generic flag. The constructor creates all three collections empty through the shared factory, so
 * a script with no entries still has non-null lists.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    [System.Serializable()]
    [System.Xml.Serialization.XmlTypeAttribute("Script")]
    public class InstallationScript
    {
        /// <summary>
        /// Left out of XML, so it stays null after deserialization until code assigns it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string Path { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Id")]
        public Collection<string> ProductIds { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Pattern")]
        public Collection<string> InstancePatterns { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool IsGeneric { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Platform")]
        public Collection<InstallationPlatform> Platforms { get; set; }

        public InstallationScript()
            : base()
        {
            this.ProductIds = Factory.Instance.Lists.CreateCollection<string>();
            this.InstancePatterns = Factory.Instance.Lists.CreateCollection<string>();
            this.Platforms = Factory.Instance.Lists.CreateCollection<InstallationPlatform>();
        }
    }
}
