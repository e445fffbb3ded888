/*
 * Concrete NestedElement over WindowOptions so it can be XML-serialized, with XmlRoot fixing the
 * serialized root element name.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.UI.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Nested
{
    [XmlRoot("NestedElementOfWindowOptions")]
    public class NestedWindowOptions : NestedElement<WindowOptions>
    { }
}
