/*
 * Declares an enumerable whose callers run code under its lock: ExecuteSafe takes a LockStartegy
 * and a LockType, while ExecuteLocked takes only a LockType. Each comes as a procedure or as a
 * function that returns a result, and Items exposes the elements.
 */
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IThreadSafeEnumerable<T> : IEnumerable<T>, System.Collections.IEnumerable
    {
        IEnumerable<T> Items { get; }

        void ExecuteSafe(LockStartegy strategy, LockType type, Procedure action);

        TResult ExecuteSafe<TResult>(LockStartegy strategy, LockType type, Function<TResult> action);

        void ExecuteLocked(LockType type, Procedure procedure);

        TResult ExecuteLocked<TResult>(LockType type, Function<TResult> function);
    }
}
