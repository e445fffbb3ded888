using System.Collections.ObjectModel;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// List of named elements that can also be read by name. Names are compared exactly; adding a
    /// second element with a name already present throws. An element whose name is null can be
    /// listed but not found by name. Serialized as a plain list of its elements.
    /// </summary>
    public class NamedElementsDictionary<T> : KeyedCollection<string, T> where T : INamedElement
    {
        protected override string GetKeyForItem(T item)
        {
            return item.Name;
        }
    }
}
