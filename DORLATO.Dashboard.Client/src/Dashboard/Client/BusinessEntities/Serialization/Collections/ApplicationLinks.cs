using System.Xml.Serialization;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections
{
    /// <summary>
    /// ApplicationLinks
    /// </summary>
    public class ApplicationLinks : List<ApplicationLink> { }
}
