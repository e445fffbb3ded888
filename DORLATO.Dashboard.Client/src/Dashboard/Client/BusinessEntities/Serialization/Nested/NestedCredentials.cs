/*
 * Closes the generic NestedElement over Credentials, with XmlRoot fixing the serialized root
 * element name.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Nested
{
    [XmlRoot("NestedElementOfCredentials")]
    public class NestedCredentials : NestedElement<Credentials>
    { }
}
