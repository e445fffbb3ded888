/*
 * Enumerator pairing Reset with TryGetNext, which gives the item through out.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAtomicEnumerator<T>
    {
        void Reset();
        bool TryGetNext(out T item);
    }
}
