using System.Collections.Generic;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// A ThreadSafeArray is a wrapper class to <see cref="Queue{T}"/>.<br/>
    /// This is mainly for non-data sensitive list without many User-Interface involved.<br/>
    /// <br/>
    /// Do not attempt to loop into the list using many threads, you risk to mix data and to 
    /// be sooooo slow, this class isn't meant to be optimised for lots of data.
    /// If you want to iterate through all elements, consider creating a new instance of
    /// this lists and adding only the elements which are capital, and removing later.
    /// </summary>
    public interface IThreadSafeList<T> : IList<T>
    {
        /// <summary>
        /// Gets the lock helper.
        /// </summary>
        ILockHelper LockHelper { get; }

        /// <summary>
        /// Runs the action for each element while holding the list's lock.
        /// </summary>
        void ForEach(Procedure<T> action);

        /// <summary>
        /// Loops until the break value is reached
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <param name="predicate">The predicate.</param>
        /// <param name="breakValue">The break value.</param>
        /// <returns></returns>
        bool LoopUntil<R>(Function<T,R> predicate, R breakValue);

        /// <summary>
        /// Loops until predicate not equals break value.
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <param name="predicate">The predicate.</param>
        /// <param name="breakValue">The break value.</param>
        /// <returns></returns>
        R LoopUntilNot<R>(Function<T, R> predicate, R breakValue);
    }
}
