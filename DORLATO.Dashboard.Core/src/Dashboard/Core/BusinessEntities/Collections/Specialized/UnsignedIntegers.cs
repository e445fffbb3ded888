using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized
{
    /// <summary>
    /// List of unsigned integers used as a settings value, stored as an ArrayOfUnsignedInt element
    /// holding one unsignedInt element per item.
    /// </summary>
    [XmlRoot("ArrayOfUnsignedInt")]
    public class UnsignedIntegers : List<uint>
    {
    }
}
