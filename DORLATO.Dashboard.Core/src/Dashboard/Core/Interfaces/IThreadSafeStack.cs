namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Last-in first-out stack guarded by its own lock.
    /// </summary>
    public interface IThreadSafeStack<T> : IThreadSafeEnumerable<T>
    {
        int Count { get; }

        /// <summary>
        /// Throws InvalidOperationException when the stack is empty.
        /// </summary>
        T Peek();

        /// <summary>
        /// Throws InvalidOperationException when the stack is empty.
        /// </summary>
        T Pop();

        /// <summary>
        /// Returns false, with the default value, when the stack is empty.
        /// </summary>
        bool TryPop(out T item);

        void Push(T item);

        void Clear();
    }
}
