/*
 * Runs delegates on one dedicated queue worker thread in a single-threaded apartment, and lets
 * callers on any thread run code there synchronously. A caller's delegate is wrapped, enqueued,
 * and the caller blocks until the worker has run it; a result or an exception is carried back
 * across threads. Calls made from the worker thread itself run inline.
 */
using System.Runtime.ExceptionServices;
using System.Threading;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Interop
{
    internal sealed class ApartmentQueueInvoker : QueueWorker<Procedure>, IQueueHandlerHelper<Procedure>, ISingleThreadAppartementHelper
    {
        /// <summary>
        /// Shared by all instances as the queue's action: it just invokes each dequeued procedure.
        /// </summary>
        static Procedure<Procedure> _invokeAction;

        public ApartmentQueueInvoker(IThreadsHelper threadsHelper)
            : base(threadsHelper)
        {
            if (_invokeAction == null)
            {
                _invokeAction = new Procedure<Procedure>(i => i());
            }

            this.Action = _invokeAction;
            // Errors from caller delegates never reach the queue anyway, since the wrappers built
            // by Invoke and Invoke2 catch them.
            this.SwallowErrors = true;
            // Started in the constructor so the worker thread exists before the first Invoke
            // compares the current thread with it.
            this.EnsureWorkerStarted();
        }

        protected override ApartmentState GetApartmentState()
        {
            // Requested for the worker thread, so queued work runs in a single-threaded apartment.
            ApartmentState state = ApartmentState.STA;
            return state;
        }

        public void Invoke(Procedure action)
        {
            // Running inline is required here: enqueueing and then waiting on the worker would
            // block the only thread that drains the queue, a deadlock.
            if (Thread.CurrentThread == this.GetWorkerThread())
            {
                action();
            }
            else
            {
                // One event per call, set in the finally block so the caller wakes even when the
                // action throws.
                ManualResetEvent resetEvent = new ManualResetEvent(false);
                System.Exception error = null;
                Procedure task =
                    delegate
                        {
                            try
                            {
                                action();
                            }
                            catch (System.Exception ex)
                            {
                                error = ex;
                            }
                            finally
                            {
                                resetEvent.Set();
                            }
                        };
                this.Enqueue(task);
                // Waits with no timeout until the worker has run the wrapper.
                resetEvent.WaitOne();
                if (error != null)
                {
                    // Rethrows on the caller's thread while keeping the exception's original stack
                    // trace.
                    ExceptionDispatchInfo.Capture(error).Throw();
                }
            }
        }

        public TResult Invoke<TResult>(Function<TResult> func)
        {
            TResult ret;
            if (Thread.CurrentThread == this.GetWorkerThread())
            {
                ret = func();
            }
            else
            {
                // Off the worker thread, the call takes the same wrap, enqueue and wait path as
                // the void Invoke.
                ret = this.Invoke2(func);
            }

            return ret;
        }

        private TResult Invoke2<TResult>(Function<TResult> action)
        {
            ManualResetEvent resetEvent = new ManualResetEvent(false);
            // Written by the worker and read after WaitOne; setting and waiting on the event
            // orders that write before the read.
            TResult ret = default(TResult);
            System.Exception error = null;
            Procedure task = delegate
            {
                try
                {
                    ret = action();
                }
                catch (System.Exception ex)
                {
                    error = ex;
                }
                finally
                {
                    resetEvent.Set();
                }
            };
            this.Enqueue(task);
            resetEvent.WaitOne();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }

            TResult result = ret;
            return result;
        }
    }
}
