using System;
using System.Threading;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// Runs a call under a time limit: past it the caller gets a TimeoutException while the call
    /// goes on in the background. A thread can pause its limits, for example while it waits on
    /// the user, and resume them afterwards.
    /// </summary>
    internal class TimeoutMethodHelper : ITimeoutMethodHelper
    {
        [ThreadStatic]
        private static int _pauses;

        public TResult RunTimeoutFunction<TResult>(TimeSpan timeout, Function<TResult> function)
        {
            if (_pauses > 0)
            {
                return function();
            }

            TResult result = default(TResult);
            Exception failure = null;
            var thread = new Thread(() =>
                {
                    try
                    {
                        result = function();
                    }
                    catch (Exception exception)
                    {
                        failure = exception;
                    }
                }) { IsBackground = true, CurrentUICulture = Thread.CurrentThread.CurrentUICulture };
            thread.Start();
            if (!thread.Join(timeout))
            {
                throw new TimeoutException("The call did not end within " + timeout + ".");
            }
            if (failure != null)
            {
                throw new System.Reflection.TargetInvocationException(failure);
            }
            return result;
        }

        public void RunTimeoutProcedure(TimeSpan timeout, Procedure procedure)
        {
            RunTimeoutFunction(timeout, () => { procedure(); return true; });
        }

        public void PauseCurrentThreadTimeoutsContexts()
        {
            _pauses++;
        }

        public void ResumeCurrentThreadTimeoutsContexts()
        {
            if (_pauses > 0)
            {
                _pauses--;
            }
        }
    }
}
