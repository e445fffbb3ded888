/*
 * Concrete NestedElement over a NamedElementsDictionary of PinContext, with XmlRoot fixing the
 * serialized root element name.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Nested
{
    [XmlRoot("NestedElementOfNamedElementsDictionaryOfPinContext")]
    public class NestedPinContexts : NestedElement<NamedElementsDictionary<PinContext>>
    { }
}
