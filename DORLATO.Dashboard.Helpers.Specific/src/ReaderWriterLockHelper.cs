/*
 * Wraps one System.Threading.ReaderWriterLock per instance and forwards each call to it. A thread
 * must acquire a lock before releasing it. The cookie returned by UpgradeToWriterLock must be
 * passed back to DowngradeFromWriterLock to restore the reader lock.
 */
using System;
using System.Threading;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Helpers.Specific
{
    internal class ReaderWriterLockHelper : IReaderWriterLockHelper
    {
        #region Constructor

        /// 
        /// Instantiates a new instance of the  class.
        /// 
        public ReaderWriterLockHelper()
        {
            LockHelper = new ReaderWriterLock();
        }

        #endregion

        #region Protected Properties

        /// 
        /// Lock helper, used for thread locking/unlocking 
        /// 
        protected ReaderWriterLock LockHelper { get; private set; }

        #endregion

        #region Interface Implementation

        #region IReaderWriterLockHelper Members

        /// 
        /// Indicate helper is reading
        /// 
        public bool NeedUpgradeToWrite
        {
            // True only when the calling thread holds a reader lock, so taking the writer lock
            // must go through UpgradeToWriterLock.
            get { return LockHelper.IsReaderLockHeld; }
        }

        /// Timeout for acquiring the lock
        public void AcquireReaderLock(TimeSpan timeout)
        {
            LockHelper.AcquireReaderLock(timeout);
        }

        /// Timeout for acquiring the lock
        public void AcquireUncertainWriterLock(TimeSpan timeout)
        {
            // Takes the same writer lock as AcquireWriterLock; it is paired with
            // ReleaseUncertainWriterLock.
            LockHelper.AcquireWriterLock(timeout);
        }

        /// Timeout for acquiring the lock
        public LockCookie UpgradeToWriterLock(TimeSpan timeout)
        {
            // The reader lock is released during the upgrade, so another writer may change data
            // before this returns; recheck any state read earlier.
            return LockHelper.UpgradeToWriterLock(timeout);
        }

        /// Timeout for acquiring the lock
        public void AcquireWriterLock(TimeSpan timeout)
        {
            LockHelper.AcquireWriterLock(timeout);
        }

        public void ReleaseUncertainWriterLock()
        {
            LockHelper.ReleaseWriterLock();
        }

        public void ReleaseReaderLock()
        {
            LockHelper.ReleaseReaderLock();
        }

        public void DowngradeFromWriterLock(ref LockCookie lockCookie)
        {
            LockHelper.DowngradeFromWriterLock(ref lockCookie);
        }

        public void ReleaseWriterLock()
        {
            LockHelper.ReleaseWriterLock();
        }

        #endregion

        #endregion
    }
}
