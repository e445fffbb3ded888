/*
 * Closes NestedElement over a NamedElementsDictionary of Organization so XmlSerializer gets a
 * concrete type, with XmlRoot fixing the root element name.
 */
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Interop.OrganizationsIds;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Nested
{
    [XmlRoot("NestedElementOfNamedElementsDictionaryOfOrganization")]
    public class NestedOrganizations : NestedElement<NamedElementsDictionary<Organization>>
    { }
}
