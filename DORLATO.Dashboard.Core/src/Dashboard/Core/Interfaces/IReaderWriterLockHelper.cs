/*
 * Wraps reader/writer locking with timeouts: reader, writer and "uncertain" writer locks each get
 * an acquire and a release call, and NeedUpgradeToWrite is a read-only flag.
 */
using System;
using System.Threading;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IReaderWriterLockHelper
    {
        bool NeedUpgradeToWrite { get; }
        void AcquireReaderLock(TimeSpan timeout);
        void ReleaseReaderLock();
        void AcquireUncertainWriterLock(TimeSpan timeout);
        void ReleaseUncertainWriterLock();
        void AcquireWriterLock(TimeSpan timeout);
        void ReleaseWriterLock();
        /// <summary>
        /// The returned LockCookie is what DowngradeFromWriterLock takes back by reference, so each
        /// upgrade and its downgrade use the same cookie.
        /// </summary>
        LockCookie UpgradeToWriterLock(TimeSpan timeout);
        void DowngradeFromWriterLock(ref LockCookie lockCookie);
    }
}
