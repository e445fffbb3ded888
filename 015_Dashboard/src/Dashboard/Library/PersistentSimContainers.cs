using Dashboard.Dashboard.Core.BusinessEntities;
using Dashboard.Dashboard.Core.Helpers;

namespace Dashboard.Dashboard.Library;
/// <summary>
/// T needs a parameterless constructor so containers can be created when restoring.
/// </summary>
public class PersistentSimContainers<T> : PersistentElement<SimContainers<T>> where T : SimContainer, new()
{
    public PersistentSimContainers()
    {
    }
}
