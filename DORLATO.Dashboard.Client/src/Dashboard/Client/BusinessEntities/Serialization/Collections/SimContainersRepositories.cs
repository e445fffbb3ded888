using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.BusinessEntities.Serialization.Collections
{
    /// <summary>
    /// SimContainersRepositories
    /// </summary>
    public class SimContainersRepositories : SimContainers<SimRepository>
    { }
}
