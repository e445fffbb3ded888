/*
 * Key-value cache: Set, Remove and TryGetValue by key, and an action run on each valid value.
 */
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICacheService<TKey, TValue>
    {
        void Set(TKey key, TValue value);

        bool Remove(TKey inputElement);

        bool TryGetValue(TKey key, out TValue value);

        void ForEachValidValue(Procedure<TValue> action);
    }
}
