/*
 * Declares a stack in which TryPop reports with a bool whether an item was popped.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IStack<T>
    {
        int Count { get; }
        T Peek();
        T Pop();
        void Push(T item);
        bool TryPop(out T item);
        void Clear();
    }
}
