/*
 * Runs functions or procedures under a lock and raises events around acquiring and releasing it.
 * Each run method takes a nullable wait. The longer overloads add an explicit timeout, and
 * DefaultTimeout can be set.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using Common;

    public interface ILockHelper : ITimeoutMethodHelper
    {
        TimeSpan DefaultTimeout { get; set; }

        event EventHandler LockAcquiring;
        event EventHandler LockAcquired;
        event EventHandler LockReleasing;
        event EventHandler LockReleased;

        /// <summary>
        /// Function overloads return the TResult produced inside the lock; procedure overloads
        /// return nothing.
        /// </summary>
        TResult RunLockedFunction<TResult>(TimeSpan? wait, Function<TResult> function);

        TResult RunLockedFunction<TResult>(TimeSpan? wait, TimeSpan timeout, Function<TResult> function);

        void RunLockedProcedure(TimeSpan? wait, Procedure procedure);

        void RunLockedProcedure(TimeSpan? wait,TimeSpan timeout, Procedure procedure);
    }
}
