using DORLATO.DashBoard.Core.BusinessEntities;
using System.Xml.Serialization;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections
{
    /// <summary>
    /// CompositeDeviceIdentifiers
    /// </summary>
    public class CompositeDeviceIdentifiers : List<CompositeDeviceIdentifier> { }
}
