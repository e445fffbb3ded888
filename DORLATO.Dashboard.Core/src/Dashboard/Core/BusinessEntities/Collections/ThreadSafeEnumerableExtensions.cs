using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    /// <summary>
    /// Lock shortcuts for the thread-safe collections, and loops that work on any sequence. When
    /// the sequence is an <see cref="IThreadSafeEnumerable{T}"/>, a loop walks its Items while
    /// holding its read lock, so no change can happen during the loop.
    /// </summary>
    public static class ThreadSafeEnumerableExtensions
    {
        #region Locks

        /// <summary>
        /// Read under the NotInUI strategy: the collection decides, through ShouldLock, whether
        /// the UI thread takes the lock.
        /// </summary>
        public static void ExecuteSafeReadNotInUI<T>(this IThreadSafeEnumerable<T> enumerable, Procedure action)
        {
            enumerable.ExecuteSafe(LockStartegy.NotInUI, LockType.Read, action);
        }

        public static TResult ExecuteSafeReadNotInUI<T, TResult>(this IThreadSafeEnumerable<T> enumerable, Function<TResult> function)
        {
            return enumerable.ExecuteSafe(LockStartegy.NotInUI, LockType.Read, function);
        }

        /// <summary>
        /// Read that takes the lock on every thread, the UI thread included.
        /// </summary>
        public static void ExecuteSafeReadEvenInUI<T>(this IThreadSafeEnumerable<T> enumerable, Procedure action)
        {
            enumerable.ExecuteSafe(LockStartegy.Everywhere, LockType.Read, action);
        }

        public static TResult ExecuteSafeReadEvenInUI<T, TResult>(this IThreadSafeEnumerable<T> enumerable, Function<TResult> function)
        {
            return enumerable.ExecuteSafe(LockStartegy.Everywhere, LockType.Read, function);
        }

        /// <summary>
        /// A change always takes the write lock, whatever the thread.
        /// </summary>
        public static void ExecuteSafeWrite<T>(this IThreadSafeEnumerable<T> enumerable, Procedure action)
        {
            enumerable.ExecuteSafe(LockStartegy.Everywhere, LockType.Write, action);
        }

        public static TResult ExecuteSafeWrite<T, TResult>(this IThreadSafeEnumerable<T> enumerable, Function<TResult> function)
        {
            return enumerable.ExecuteSafe(LockStartegy.Everywhere, LockType.Write, function);
        }

        #endregion

        #region Loops

        /// <summary>
        /// Runs the action on each item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Procedure<T> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            Loop(items, item =>
            {
                action(item);
                return false;
            });
        }

        /// <summary>
        /// Calls the predicate on each item until one answers breakValue. Returns true when one
        /// did, false when none did (an empty sequence gives false).
        /// </summary>
        public static bool LoopUntil<T, R>(this IEnumerable<T> items, Function<T, R> predicate, R breakValue)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            EqualityComparer<R> comparer = EqualityComparer<R>.Default;
            return Loop(items, item => comparer.Equals(predicate(item), breakValue));
        }

        /// <summary>
        /// Same as LoopUntil, the argument being handed to the predicate with each item.
        /// </summary>
        public static bool LoopUntil<T, A, R>(this IEnumerable<T> items, Function<T, A, R> predicate, A argument, R breakValue)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            EqualityComparer<R> comparer = EqualityComparer<R>.Default;
            return Loop(items, item => comparer.Equals(predicate(item, argument), breakValue));
        }

        /// <summary>
        /// Calls the predicate on each item until one answers something other than breakValue, and
        /// returns that answer; returns breakValue when every item answered it. For example, with
        /// a cast that gives null for the wrong type and breakValue null, it returns the first item
        /// of the wanted type.
        /// </summary>
        public static R LoopUntilNot<T, R>(this IEnumerable<T> items, Function<T, R> predicate, R breakValue)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            return LoopUntilNot(items, (item, unused) => predicate(item), (object)null, breakValue);
        }

        public static R LoopUntilNot<T, A, R>(this IEnumerable<T> items, Function<T, A, R> predicate, A argument, R breakValue)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException("predicate");
            }

            EqualityComparer<R> comparer = EqualityComparer<R>.Default;
            R result = breakValue;
            Loop(items, item =>
            {
                R answer = predicate(item, argument);
                if (comparer.Equals(answer, breakValue))
                {
                    return false;
                }

                result = answer;
                return true;
            });
            return result;
        }

        /// <summary>
        /// Finds the first item that matches. Returns false, with the default value, when none
        /// does.
        /// </summary>
        public static bool TryGetFirst<T>(this IEnumerable<T> items, Predicate<T> match, out T item)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            return TryGetFirst(items, (candidate, unused) => match(candidate), (object)null, out item);
        }

        public static bool TryGetFirst<T, A>(this IEnumerable<T> items, Function<T, A, bool> match, A argument, out T item)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            T found = default(T);
            bool isFound = Loop(items, candidate =>
            {
                if (!match(candidate, argument))
                {
                    return false;
                }

                found = candidate;
                return true;
            });
            item = found;
            return isFound;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Visits the items until the visitor returns true, and tells whether it did.
        /// </summary>
        private static bool Loop<T>(IEnumerable<T> items, Function<T, bool> visitor)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            IThreadSafeEnumerable<T> threadSafe = items as IThreadSafeEnumerable<T>;
            if (threadSafe != null && threadSafe.Items != null)
            {
                return threadSafe.ExecuteLocked(LockType.Read, () => Visit(threadSafe.Items, visitor));
            }

            return Visit(items, visitor);
        }

        private static bool Visit<T>(IEnumerable<T> items, Function<T, bool> visitor)
        {
            foreach (T item in items)
            {
                if (visitor(item))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
