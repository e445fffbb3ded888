/*
 * Binds PersistentElement to SimContainers of T. T must be a SimContainer with a public
 * parameterless constructor.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.Library;
public class PersistentSimContainers<T> : PersistentElement<SimContainers<T>> where T : SimContainer, new()
{
    public PersistentSimContainers()
    {
    }
}
