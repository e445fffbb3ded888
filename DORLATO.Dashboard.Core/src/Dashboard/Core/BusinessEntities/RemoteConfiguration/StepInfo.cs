/*
 * Four XML-attribute fields: a numeric value plus flags for visibility, top placement and showing
 * units.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    public class StepInfo
    {
        [XmlAttribute]
        public double Value { get; set; }
        [XmlAttribute]
        public bool IsVisible { get; set; }
        [XmlAttribute]
        public bool IsTop { get; set; }
        [XmlAttribute]
        public bool ShowUnits { get; set; }
    }
}
