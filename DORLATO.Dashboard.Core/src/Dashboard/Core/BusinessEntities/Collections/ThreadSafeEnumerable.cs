/*
 * Base for collections whose items are guarded by a reader-writer lock obtained from the factory's
 * lock helper. Each access runs as a delegate through ExecuteSafe or ExecuteLocked, which take the
 * read, uncertain-write or write lock, run the delegate and release the lock in a finally block.
 * Enumeration hands out an enumerator over a copy of the items made under the lock, so callers
 * iterate without holding it. Derived classes supply the backing store through InitalizeItemsList
 * and may override ShouldLock and GetLockTimeout to change when the lock is taken and how long it
 * waits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities.Collections
{
    /// <summary>
    /// An enumerable variable wrapper that can be treated in a thread-safe way.
    /// In UI, ExecuteSafeRead methods return default values due to access restrictions imposed to this thread.
    /// </summary>
    /// <typeparam name="T">The type parameter for the enumerable</typeparam>
    public abstract class ThreadSafeEnumerable<T> : NotifyObject, IThreadSafeEnumerable<T>
    {
        /// <summary>
        /// Gets or sets the list containing the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public IEnumerable<T> Items { get; set; }

        /// <summary>
        /// Gets or sets the lock helper object.
        /// </summary>
        /// <value>
        /// The lock helper.
        /// </value>
        protected IReaderWriterLockHelper LockHelper { get; set; }
        /// <summary>
        /// The static constructor reads both values once per closed generic type, so
        /// ThreadSafeEnumerable&lt;int&gt; and ThreadSafeEnumerable&lt;string&gt; each copy the
        /// settings when first used, and later changes to the settings are not seen.
        /// </summary>
        protected static TimeSpan TSCollectionsLockTimeout { get; private set; }
        protected static TimeSpan TSCollectionsLockInUITimeout { get; private set; }

        static ThreadSafeEnumerable()
        {
            TSCollectionsLockTimeout = Settings.Default.TSCollectionsLockTimeout;
            TSCollectionsLockInUITimeout = Settings.Default.TSCollectionsLockInUITimeout;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreadSafeEnumerable&lt;T&gt;"/> class.
        /// </summary>
        protected ThreadSafeEnumerable()
        {
            // The lock helper is created before InitalizeItemsList runs. That call is virtual and
            // reaches the derived override before the derived constructor body has run, so
            // overrides must only assign the backing store.
            LockHelper = Factory.Instance.SpecificHelpers.CreateReaderWriterLockHelper();
            InitalizeItemsList();
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The items are copied under the read lock and the caller iterates over that snapshot.
            return this.ExecuteSafeReadNotInUI(() => (IEnumerator<T>)new List<T>(Items).GetEnumerator());
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.ExecuteSafeReadNotInUI(() => (IEnumerator)new List<T>(Items).GetEnumerator());
        }

        /// <summary>
        /// ShouldLock decides whether the delegate runs under the lock. In this class it always
        /// returns true, so the strategy only matters to subclasses that override it.
        /// </summary>
        public void ExecuteSafe(LockStartegy strategy, LockType type, Procedure action)
        {
            bool locked = ShouldLock(strategy);
            if (locked)
            {
                ExecuteLocked(type, action);
            }
            else
            {
                action();
            }
        }

        public TResult ExecuteSafe<TResult>(LockStartegy strategy, LockType type, Function<TResult> action)
        {
            bool locked = ShouldLock(strategy);
            if (locked)
            {
                return this.ExecuteLocked(type, action);
            }
            return action();
        }

        public void ExecuteLocked(LockType type, Procedure procedure)
        {
            LockMethod(type, procedure);
        }

        public TResult ExecuteLocked<TResult>(LockType type, Function<TResult> function)
        {
            return this.LockMethod(type, function);
        }

        private void LockMethod(LockType type, Procedure procedure)
        {
            // Lock is called before the try block, so if Lock throws, Unlock is never called for a
            // lock that was not taken.
            LockCookie? cookie = Lock(type);
            try
            {
                procedure();
            }
            finally
            {
                Unlock(type, cookie);
            }
        }

        private TResult LockMethod<TResult>(LockType type, Function<TResult> function)
        {
            LockCookie? cookie = Lock(type);
            try
            {
                return function();
            }
            finally
            {
                Unlock(type, cookie);
            }
        }

        protected virtual bool ShouldLock(LockStartegy strategy)
        {
            return true;
        }

        /// <summary>
        /// The same timeout is used for every lock type taken by Lock. TSCollectionsLockInUITimeout
        /// is not read anywhere in this class.
        /// </summary>
        protected virtual TimeSpan GetLockTimeout()
        {
            return TSCollectionsLockTimeout;
        }

        private LockCookie? Lock(LockType type)
        {
            TimeSpan lockTimeout = GetLockTimeout();
            switch (type)
            {
                case LockType.Read:
                    LockHelper.AcquireReaderLock(lockTimeout);
                    break;
                case LockType.UncertainWrite:
                    LockHelper.AcquireUncertainWriterLock(lockTimeout);
                    break;
                case LockType.Write:
                    // When the helper reports that an upgrade is needed, the lock already held is
                    // upgraded and its cookie is returned. Unlock then sees that cookie and
                    // downgrades back instead of releasing, which restores the lock the thread
                    // held before. Every other case returns null.
                    if (LockHelper.NeedUpgradeToWrite)
                    {
                        return LockHelper.UpgradeToWriterLock(lockTimeout);
                    }
                    LockHelper.AcquireWriterLock(lockTimeout);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return null;
        }

        private void Unlock(LockType type, LockCookie? cookie)
        {
            switch (type)
            {
                case LockType.Read:
                    LockHelper.ReleaseReaderLock();
                    break;
                case LockType.UncertainWrite:
                    LockHelper.ReleaseUncertainWriterLock();
                    break;
                case LockType.Write:
                    // A cookie is present only when Lock performed an upgrade, so its presence
                    // chooses a downgrade over a release.
                    if (cookie.HasValue)
                    {
                        LockCookie lc = cookie.Value;
                        LockHelper.DowngradeFromWriterLock(ref lc);
                    }
                    else
                    {
                        LockHelper.ReleaseWriterLock();
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        protected abstract void InitalizeItemsList();
    }
}
