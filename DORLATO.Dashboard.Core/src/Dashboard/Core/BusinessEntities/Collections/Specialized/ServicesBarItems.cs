using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized
{
    /// <summary>
    /// The operator's services bar items, used as a settings value and stored as an
    /// ArrayOfServicesBarItem element.
    /// </summary>
    [XmlRoot("ArrayOfServicesBarItem")]
    public class ServicesBarItems : List<ServicesBarItem>
    {
    }
}
