using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Dictionary guarded by its own lock; as a collection it holds key/value pairs.
    /// </summary>
    public interface IThreadSafeDictionary<K, T> : IThreadSafeCollection<KeyValuePair<K, T>>, IDictionary<K, T>
    {
    }
}
