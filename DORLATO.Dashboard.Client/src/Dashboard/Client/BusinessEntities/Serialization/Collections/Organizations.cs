using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Interop.OrganizationsIds;
using System.Collections.Generic;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections
{
    /// <summary>
    /// Organizations
    /// </summary>
    public class Organizations : List<Organization> { }
}
