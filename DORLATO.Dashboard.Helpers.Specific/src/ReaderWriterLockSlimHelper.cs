/*
 * Implements IReaderWriterLockHelper on a recursive ReaderWriterLockSlim, turning failed timed
 * acquisitions into TimeoutException. The upgrade path runs AcquireUncertainWriterLock,
 * UpgradeToWriterLock, DowngradeFromWriterLock, then ReleaseUncertainWriterLock, all on the same
 * thread.
 */
using System;
using System.Threading;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Helpers.Specific
{
    /// <summary>
    /// Slim lock helpers
    /// </summary>
    internal class ReaderWriterLockSlimHelper : IReaderWriterLockHelper
    {
        protected ReaderWriterLockSlim LockHelper { get; private set; }

        public bool NeedUpgradeToWrite
        {
            get
            {
                // Reads the calling thread's state, so it is true only while this thread holds the
                // upgradeable lock taken by AcquireUncertainWriterLock.
                return LockHelper.IsUpgradeableReadLockHeld;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReaderWriterLockSlimHelper"/> class.
        /// </summary>
        public ReaderWriterLockSlimHelper()
        {
            // Recursion lets a thread re-enter a lock it already holds, such as a second read
            // lock, and each entry needs its own release.
            LockHelper = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }

        #region IReaderWriterLockHelper Members

        public void AcquireReaderLock(TimeSpan timeout)
        {
            if (!LockHelper.TryEnterReadLock(timeout))
                throw new TimeoutException();
        }

        public void AcquireUncertainWriterLock(TimeSpan timeout)
        {
            if (!LockHelper.TryEnterUpgradeableReadLock(timeout))
                throw new TimeoutException();
        }

        public LockCookie UpgradeToWriterLock(TimeSpan timeout)
        {
            // The write lock is entered on top of the upgradeable lock; the returned cookie is a
            // default value that DowngradeFromWriterLock ignores.
            if (!LockHelper.TryEnterWriteLock(timeout))
                throw new TimeoutException();

            return new LockCookie();
        }

        public void AcquireWriterLock(TimeSpan timeout)
        {
            if (!LockHelper.TryEnterWriteLock(timeout))
                throw new TimeoutException();
        }

        public void ReleaseReaderLock()
        {
            LockHelper.ExitReadLock();
        }

        public void ReleaseUncertainWriterLock()
        {
            LockHelper.ExitUpgradeableReadLock();
        }

        public void DowngradeFromWriterLock(ref LockCookie lockCookie)
        {
            LockHelper.ExitWriteLock();
        }

        public void ReleaseWriterLock()
        {
            LockHelper.ExitWriteLock();
        }

        #endregion
    }
}
