/*
 * A collection keyed by each container's Identity. A null item yields a null key, which
 * KeyedCollection keeps out of its lookup. Adding two items with the same Identity throws
 * ArgumentException.
 */
using System.Collections.ObjectModel;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class SimContainer : NotifyObject
    {
        public string Identity { get; set; }
    }

    public class SimContainers<T> : KeyedCollection<string, T> where T : SimContainer
    {
        protected override string GetKeyForItem(T item)
        {
            if (item == null)
            {
                return null;
            }
            return item.Identity;
        }
    }
}
