using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// One lock, re-entrant on the thread that holds it, and work with a time limit.
    /// - The wait for the lock is the one given, or DefaultTimeout when none is given; a wait of
    ///   zero or less waits as long as needed. When the lock is not obtained in time a
    ///   TimeoutException is thrown and the work does not run.
    /// - Work with a time limit runs on its own thread; past the limit the caller gets a
    ///   TimeoutException (the work goes on in the background). The time during which the work
    ///   has paused its timeouts (PauseCurrentThreadTimeoutsContexts on its thread, for example
    ///   while a question waits for the user) does not count. An error of the work reaches the
    ///   caller as it was thrown.
    /// </summary>
    public sealed class LockHelper : ILockHelper
    {
        [ThreadStatic]
        private static Stack<TimeoutContext> currentContexts;

        private readonly object lockObject = new object();

        public TimeSpan DefaultTimeout { get; set; }

        public event EventHandler LockAcquiring;
        public event EventHandler LockAcquired;
        public event EventHandler LockReleasing;
        public event EventHandler LockReleased;

        #region Locked work

        public TResult RunLockedFunction<TResult>(TimeSpan? wait, Function<TResult> function)
        {
            return RunLocked(wait, function);
        }

        public TResult RunLockedFunction<TResult>(TimeSpan? wait, TimeSpan timeout, Function<TResult> function)
        {
            // A zero timeout, the DefaultTimeout its users set, puts no limit on the work, as a
            // zero wait puts none on the lock.
            return RunLocked(wait, () => timeout > TimeSpan.Zero ? RunTimeoutFunction(timeout, function) : function());
        }

        public void RunLockedProcedure(TimeSpan? wait, Procedure procedure)
        {
            RunLocked(wait, () => { procedure(); return true; });
        }

        public void RunLockedProcedure(TimeSpan? wait, TimeSpan timeout, Procedure procedure)
        {
            RunLocked(wait, () => { if (timeout > TimeSpan.Zero) { RunTimeoutProcedure(timeout, procedure); } else { procedure(); } return true; });
        }

        private TResult RunLocked<TResult>(TimeSpan? wait, Function<TResult> function)
        {
            TimeSpan limit = wait ?? DefaultTimeout;
            Raise(LockAcquiring);
            bool taken = false;
            try
            {
                if (limit > TimeSpan.Zero)
                {
                    Monitor.TryEnter(lockObject, limit, ref taken);
                }
                else
                {
                    Monitor.Enter(lockObject, ref taken);
                }

                if (!taken)
                {
                    throw new TimeoutException("The lock was not obtained within " + limit + ".");
                }

                Raise(LockAcquired);
                return function();
            }
            finally
            {
                if (taken)
                {
                    Raise(LockReleasing);
                    Monitor.Exit(lockObject);
                    Raise(LockReleased);
                }
            }
        }

        #endregion

        #region Time limits

        public TResult RunTimeoutFunction<TResult>(TimeSpan timeout, Function<TResult> function)
        {
            var context = new TimeoutContext();
            TResult result = default(TResult);
            Exception failure = null;

            var worker = new Thread(() =>
                {
                    if (currentContexts == null)
                    {
                        currentContexts = new Stack<TimeoutContext>();
                    }

                    currentContexts.Push(context);
                    try
                    {
                        result = function();
                    }
                    catch (Exception exception)
                    {
                        failure = exception;
                    }
                    finally
                    {
                        currentContexts.Pop();
                        context.Done.Set();
                    }
                }) { IsBackground = true, CurrentCulture = Thread.CurrentThread.CurrentCulture, CurrentUICulture = Thread.CurrentThread.CurrentUICulture };

            context.Clock.Start();
            worker.Start();

            while (!context.Done.WaitOne(TimeSpan.FromMilliseconds(20)))
            {
                if (context.Clock.Elapsed > timeout)
                {
                    throw new TimeoutException("The work did not end within " + timeout + ".");
                }
            }

            context.Done.Close();
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }

            return result;
        }

        public void RunTimeoutProcedure(TimeSpan timeout, Procedure procedure)
        {
            RunTimeoutFunction(timeout, () => { procedure(); return true; });
        }

        /// <summary>
        /// Stops the clocks of the time-limited work running on this thread.
        /// </summary>
        public void PauseCurrentThreadTimeoutsContexts()
        {
            if (currentContexts != null)
            {
                foreach (TimeoutContext context in currentContexts)
                {
                    context.Clock.Stop();
                }
            }
        }

        public void ResumeCurrentThreadTimeoutsContexts()
        {
            if (currentContexts != null)
            {
                foreach (TimeoutContext context in currentContexts)
                {
                    context.Clock.Start();
                }
            }
        }

        #endregion

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private sealed class TimeoutContext
        {
            public readonly Stopwatch Clock = new Stopwatch();
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
        }
    }
}
