/*
 * Setting Reliable to true in the constructor matches DefaultValue(true). XmlSerializer then omits
 * the attribute when it is true, and a missing attribute reads back as true.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    public class BaseConfiguration
    {
        public BaseConfiguration()
        {
            Reliable = true;
        }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool Reliable { get; set; }
    }
}
