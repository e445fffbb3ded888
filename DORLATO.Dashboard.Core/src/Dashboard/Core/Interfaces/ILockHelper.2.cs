using System;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// A lock helper removes the randomness in scheduling multiple tasks inside lock.
    /// Multiple tasks waiting on the same lock aren't orders, the first in isn't the first out.
    /// This can potentially lead to starvation.
    /// </summary>
    public interface ILockHelper
    {
        /// <summary>
        /// Timeout used by the overloads that take no explicit timeout.
        /// </summary>
        TimeSpan DefaultTimeout { get; set; }

        /// <summary>
        /// Raised when a caller obtains the lock.
        /// </summary>
        event EventHandler StartLock;

        /// <summary>
        /// Raised when a caller releases the lock.
        /// </summary>
        event EventHandler EndLock;

        /// <summary>
        /// Runs the locked function.
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <param name="wait">The wait.</param>
        /// <param name="function">The function.</param>
        /// <returns></returns>
        R RunLockedFunction<R>(TimeSpan? wait, Function<R> function);

        /// <summary>
        /// Same as the other overload, but uses the given timeout instead of DefaultTimeout.
        /// </summary>
        R RunLockedFunction<R>(TimeSpan? wait, TimeSpan timeout, Function<R> function);

        /// <summary>
        /// Runs a function while lock is acquired (single thread only). Returns the default value of the function signature if aquisition of the lock failed.
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <param name="timeout">The timeout.</param>
        /// <param name="function">The function.</param>
        /// <returns></returns>
        R RunTimeoutFunction<R>(TimeSpan timeout, Function<R> function);

        /// <summary>
        /// Runs the locked procedure.
        /// </summary>
        /// <param name="wait">The wait.</param>
        /// <param name="procedure">The procedure.</param>
        void RunLockedProcedure(TimeSpan? wait, Procedure procedure);

        /// <summary>
        /// Same as the other overload, but uses the given timeout instead of DefaultTimeout.
        /// </summary>
        void RunLockedProcedure(TimeSpan? wait, TimeSpan timeout, Procedure procedure);


        /// <summary>
        /// Runs a procedure while lock is acquired (single thread only), if aquisition of the lock failed after timeout, abort the procedure.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="function">The function.</param>
        void RunTimeoutProcedure(TimeSpan timeout, Procedure function);
    }
}
