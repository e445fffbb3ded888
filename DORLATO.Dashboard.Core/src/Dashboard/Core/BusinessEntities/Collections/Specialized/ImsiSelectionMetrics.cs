using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized
{
    /// <summary>
    /// Ordered IMSI patterns with their metrics, used as a settings value and stored as an
    /// ArrayOfImsiSelectionMetric element. The order matters: the first matching pattern wins.
    /// </summary>
    [XmlRoot("ArrayOfImsiSelectionMetric")]
    public class ImsiSelectionMetrics : List<ImsiSelectionMetric>
    {
    }
}
