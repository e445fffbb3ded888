/*
 * Runs client work on other threads and keeps them in the current UI culture. Short work goes to
 * the thread pool and long work to a new background thread, and both pass through Run, which
 * applies the culture and routes any exception to OnUnhandledException. Threads can also register
 * to have later culture changes pushed to them. A counter of open critical regions, guarded by
 * _sync, lets a caller block until every region handed out by CreateCriticalThreadRegion has been
 * disposed.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// The threads of the client's helpers and services: short work goes to the thread pool,
    /// long work to its own background thread. Each runs in the current UI culture, their
    /// unhandled exceptions are raised once, and the process waits for the critical regions
    /// (such as logging) before it exits.
    /// </summary>
    internal class ThreadsHelper : IThreadsHelper
    {
        private readonly object _sync = new object();
        /// <summary>
        /// Threads that registered themselves; the culture setter pushes each new culture to them
        /// and drops the dead ones.
        /// </summary>
        private readonly List<Thread> _cultureThreads = new List<Thread>();
        private CultureInfo _currentCulture = Thread.CurrentThread.CurrentUICulture;
        /// <summary>
        /// Open critical regions; it rises in CreateCriticalThreadRegion and falls when a region is
        /// disposed.
        /// </summary>
        private int _criticalRegions;

        public event ThreadExceptionEventHandler UnhandledException;

        public bool RaiseExceptions { get; set; }

        /// <summary>
        /// Setting it passes the culture on to the threads that registered for culture changes.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _currentCulture; }
            set
            {
                lock (_sync)
                {
                    _currentCulture = value;
                    // Drops threads that ended without unregistering, so the list does not keep
                    // them and the loop only touches live threads.
                    _cultureThreads.RemoveAll(t => !t.IsAlive);
                    foreach (Thread thread in _cultureThreads)
                    {
                        thread.CurrentUICulture = value;
                    }
                }
            }
        }

        public bool QueueShortRunning(Procedure procedure)
        {
            // Returns whether the pool accepted the item; the procedure runs later through Run.
            return ThreadPool.QueueUserWorkItem(state => Run(procedure));
        }

        public Thread QueueLongRunning(Procedure procedure, ApartmentState state)
        {
            // As a background thread it does not keep the process alive. The apartment state has
            // to be set before Start.
            var thread = new Thread(() => Run(procedure)) { IsBackground = true };
            thread.SetApartmentState(state);
            thread.Start();
            return thread;
        }

        private void Run(Procedure procedure)
        {
            // The culture is read once when the work starts, so a later change reaches this thread
            // only if it registers for changes.
            Thread.CurrentThread.CurrentUICulture = CurrentCulture;
            try
            {
                procedure();
            }
            catch (Exception exception)
            {
                OnUnhandledException(exception);
            }
        }

        public void OnUnhandledException(Exception e)
        {
            TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Exceptions, e);
            // Copying the handler means an unsubscribe between the null check and the call cannot
            // leave a null delegate to invoke.
            ThreadExceptionEventHandler handler = UnhandledException;
            if (handler != null)
            {
                handler(this, new ThreadExceptionEventArgs(e));
            }
            else if (RaiseExceptions)
            {
                // With no subscriber and RaiseExceptions set, the exception is thrown again,
                // wrapped as the inner exception. Otherwise it is only traced.
                throw new System.Reflection.TargetInvocationException(e);
            }
        }

        public void TraceThreadsDebugInfo()
        {
            int workers, ports;
            ThreadPool.GetAvailableThreads(out workers, out ports);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Always, DiagnosticSwitches.Infos, "Threads: {0} available workers, {1} culture threads, {2} critical regions",
                                           workers, _cultureThreads.Count, _criticalRegions);
        }

        public void RegisterCurrentThreadForCultureChanges()
        {
            lock (_sync)
            {
                // The culture is applied under the same lock as the add, so a concurrent setter
                // cannot slip in between them.
                Thread.CurrentThread.CurrentUICulture = _currentCulture;
                _cultureThreads.Add(Thread.CurrentThread);
            }
        }

        public void UnregisterCurrentThreadForCultureChanges()
        {
            lock (_sync)
            {
                _cultureThreads.Remove(Thread.CurrentThread);
            }
        }

        public IDisposable CreateCriticalThreadRegion()
        {
            lock (_sync)
            {
                _criticalRegions++;
            }
            return new CriticalRegion(this);
        }

        public void WaitForCriticalThreadsRegions()
        {
            lock (_sync)
            {
                // Each wake-up checks the count again, because every region end wakes all waiters
                // and not only the last one.
                while (_criticalRegions > 0)
                {
                    Monitor.Wait(_sync);
                }
            }
        }

        private void EndCriticalRegion()
        {
            lock (_sync)
            {
                _criticalRegions--;
                Monitor.PulseAll(_sync);
            }
        }

        private sealed class CriticalRegion : IDisposable
        {
            private ThreadsHelper _owner;

            public CriticalRegion(ThreadsHelper owner)
            {
                _owner = owner;
            }

            public void Dispose()
            {
                // Exchange makes Dispose take effect once: disposing the same region twice lowers
                // the count by one, not two.
                ThreadsHelper owner = Interlocked.Exchange(ref _owner, null);
                if (owner != null)
                {
                    owner.EndCriticalRegion();
                }
            }
        }
    }
}
