using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized
{
    /// <summary>
    /// List of integers used as a settings value, stored as an ArrayOfInt element holding one int
    /// element per item.
    /// </summary>
    [XmlRoot("ArrayOfInt")]
    public class Integers : List<int>
    {
    }
}
