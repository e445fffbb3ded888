/*
 * Pairs a Pattern string with an integer Metric, both serialized as XML attributes.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class ImsiSelectionMetric
    {
        [XmlAttribute]
        public string Pattern { get; set; }
        [XmlAttribute]
        public int Metric { get; set; }
    }
}
