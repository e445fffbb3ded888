using System.Xml.Serialization;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections
{
    /// <summary>
    /// MobileAccessTechnologyChoices
    /// </summary>
    public class MobileAccessTechnologyChoices : List<MobileAccessTechnologyChoice> { }
}
