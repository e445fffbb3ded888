using System;
using System.Collections.Generic;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Runs the work of the services: in the background, once per token, delayed with only the
    /// latest request of a group kept, or on the UI thread.
    /// - ExecuteOnce runs on the calling thread and returns when the work is done; while another
    ///   thread runs work of the same token, the call is skipped (false). The thread that holds a
    ///   token may use it again (nested calls run).
    /// - ExecuteBackground with a token is skipped (false) while work of that token is pending.
    /// - ExecuteLatest waits for the delay; a new request of the same group replaces the waiting
    ///   one and starts the delay again; a request made while the group's work runs is run after
    ///   it. Errors go to onJobException, then, when it does not handle them, to the threads
    ///   helper.
    /// </summary>
    public sealed class TaskManager : ITaskManager
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<object, int> backgroundTokens = new Dictionary<object, int>();
        private readonly Dictionary<object, OnceToken> onceTokens = new Dictionary<object, OnceToken>();
        private readonly Dictionary<object, LatestJob> latestJobs = new Dictionary<object, LatestJob>();

        /// <param name="threadsHelper">Runs the background work; null: the thread pool.</param>
        public TaskManager(IThreadsHelper threadsHelper)
        {
            ThreadsHelper = threadsHelper;
        }

        public IThreadsHelper ThreadsHelper { get; private set; }

        /// <summary>
        /// Tells whether the calling thread is the UI thread; null: there is no UI thread.
        /// </summary>
        public Function<bool> CrossThreadChecker { get; set; }

        /// <summary>
        /// Runs a procedure on the UI thread and waits for it; null: there is no UI thread.
        /// </summary>
        public Procedure<Procedure> CrossThreadInvoker { get; set; }

        #region Background

        public bool ExecuteBackground(Procedure method)
        {
            return Queue(method, false);
        }

        public bool ExecuteBackground(object onceToken, Procedure method)
        {
            if (onceToken == null)
            {
                return ExecuteBackground(method);
            }

            lock (syncRoot)
            {
                if (backgroundTokens.ContainsKey(onceToken))
                {
                    return false;
                }

                backgroundTokens.Add(onceToken, 0);
            }

            Procedure work = () =>
                {
                    try
                    {
                        method();
                    }
                    finally
                    {
                        lock (syncRoot)
                        {
                            backgroundTokens.Remove(onceToken);
                        }
                    }
                };

            if (!Queue(work, false))
            {
                lock (syncRoot)
                {
                    backgroundTokens.Remove(onceToken);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the context's action in the background (with its token, after its start delay,
        /// within its execution timeout).
        /// </summary>
        public bool ExecuteBackground(MethodExecutionContext context)
        {
            context.IsBackground = true;
            return Execute(context);
        }

        /// <summary>
        /// Runs the context's action: after StartDelay (then always in the background), in the
        /// background when IsBackground, otherwise on the calling thread; with its OnceToken; an
        /// ExecutionTimeout above zero limits how long the caller waits for it.
        /// </summary>
        public bool Execute(MethodExecutionContext context)
        {
            if (context == null || context.Action == null)
            {
                return false;
            }

            Procedure action = context.Action;
            if (context.ExecutionTimeout > TimeSpan.Zero)
            {
                TimeSpan timeout = context.ExecutionTimeout;
                action = () => RunWithTimeout(context.Action, timeout);
            }

            if (context.StartDelay > TimeSpan.Zero)
            {
                return ExecuteLatest(context.StartDelay, context.OnceToken ?? context, action, null, null, null, context.IsLongRunning);
            }

            if (context.IsBackground)
            {
                if (context.OnceToken != null)
                {
                    return ExecuteBackground(context.OnceToken, action);
                }

                return Queue(action, context.IsLongRunning);
            }

            if (context.OnceToken != null)
            {
                return ExecuteOnce(context.OnceToken, action);
            }

            action();
            return true;
        }

        #endregion

        #region Once

        public bool ExecuteOnce(object onceToken, Procedure method)
        {
            if (onceToken == null)
            {
                method();
                return true;
            }

            Thread current = Thread.CurrentThread;
            OnceToken token;
            lock (syncRoot)
            {
                if (onceTokens.TryGetValue(onceToken, out token))
                {
                    if (token.Owner != current)
                    {
                        return false;
                    }

                    token.Depth++;
                }
                else
                {
                    token = new OnceToken { Owner = current, Depth = 1 };
                    onceTokens.Add(onceToken, token);
                }
            }

            try
            {
                method();
                return true;
            }
            finally
            {
                lock (syncRoot)
                {
                    if (--token.Depth == 0)
                    {
                        onceTokens.Remove(onceToken);
                    }
                }
            }
        }

        #endregion

        #region Latest

        public bool ExecuteLatest(
            TimeSpan delay,
            object groupId,
            Procedure method,
            Procedure onJobStart = null,
            Procedure onJobEnd = null,
            Function<Exception, bool> onJobException = null,
            bool isLongRunning = false)
        {
            if (groupId == null || method == null)
            {
                return false;
            }

            if (delay < TimeSpan.Zero)
            {
                delay = TimeSpan.Zero;
            }

            lock (syncRoot)
            {
                LatestJob job;
                if (!latestJobs.TryGetValue(groupId, out job))
                {
                    job = new LatestJob();
                    object group = groupId;
                    job.Timer = new Timer(state => OnLatestJobDue(group), null, Timeout.Infinite, Timeout.Infinite);
                    latestJobs.Add(groupId, job);
                }

                job.Method = method;
                job.OnJobStart = onJobStart;
                job.OnJobEnd = onJobEnd;
                job.OnJobException = onJobException;
                job.IsLongRunning = isLongRunning;
                job.Delay = delay;

                if (job.IsRunning)
                {
                    job.IsPendingAfterRun = true;
                }
                else
                {
                    job.Timer.Change(delay, TimeSpan.FromMilliseconds(-1));
                }
            }

            return true;
        }

        private void OnLatestJobDue(object groupId)
        {
            LatestJob job;
            Procedure method;
            Procedure onJobStart;
            Procedure onJobEnd;
            Function<Exception, bool> onJobException;
            bool isLongRunning;

            lock (syncRoot)
            {
                if (!latestJobs.TryGetValue(groupId, out job))
                {
                    return;
                }

                if (job.IsRunning)
                {
                    job.IsPendingAfterRun = true;
                    return;
                }

                job.IsRunning = true;
                method = job.Method;
                onJobStart = job.OnJobStart;
                onJobEnd = job.OnJobEnd;
                onJobException = job.OnJobException;
                isLongRunning = job.IsLongRunning;
            }

            Procedure run = () =>
                {
                    try
                    {
                        if (onJobStart != null)
                        {
                            onJobStart();
                        }

                        method();
                    }
                    catch (Exception exception)
                    {
                        if (onJobException == null || !onJobException(exception))
                        {
                            OnUnhandledException(exception);
                        }
                    }
                    finally
                    {
                        try
                        {
                            if (onJobEnd != null)
                            {
                                onJobEnd();
                            }
                        }
                        catch (Exception exception)
                        {
                            OnUnhandledException(exception);
                        }

                        lock (syncRoot)
                        {
                            job.IsRunning = false;
                            if (job.IsPendingAfterRun)
                            {
                                job.IsPendingAfterRun = false;
                                job.Timer.Change(job.Delay, TimeSpan.FromMilliseconds(-1));
                            }
                        }
                    }
                };

            if (isLongRunning)
            {
                Queue(run, true);
            }
            else
            {
                run();
            }
        }

        #endregion

        #region UI

        public bool IsInUI()
        {
            Function<bool> checker = CrossThreadChecker;
            return checker != null && checker();
        }

        /// <summary>
        /// Runs on the UI thread and waits; runs here when already on it or when there is no UI.
        /// </summary>
        public void InvokeInUI(Procedure procedure)
        {
            Procedure<Procedure> invoker = CrossThreadInvoker;
            if (invoker == null || CrossThreadChecker == null || IsInUI())
            {
                procedure();
                return;
            }

            invoker(procedure);
        }

        public TResult InvokeInUI<TResult>(Function<TResult> function)
        {
            TResult result = default(TResult);
            InvokeInUI(() => { result = function(); });
            return result;
        }

        public void InvokeInBackgroundUI(Procedure procedure)
        {
            ExecuteBackground(() => InvokeInUI(procedure));
        }

        #endregion

        private bool Queue(Procedure method, bool isLongRunning)
        {
            if (method == null)
            {
                return false;
            }

            Procedure guarded = () =>
                {
                    try
                    {
                        method();
                    }
                    catch (Exception exception)
                    {
                        OnUnhandledException(exception);
                    }
                };

            IThreadsHelper threadsHelper = ThreadsHelper;
            if (threadsHelper != null)
            {
                if (isLongRunning)
                {
                    return threadsHelper.QueueLongRunning(guarded, ApartmentState.MTA) != null;
                }

                return threadsHelper.QueueShortRunning(guarded);
            }

            if (isLongRunning)
            {
                var thread = new Thread(() => guarded()) { IsBackground = true };
                thread.Start();
                return true;
            }

            return ThreadPool.QueueUserWorkItem(state => guarded());
        }

        /// <summary>
        /// Waits for the action at most the timeout; past it the caller gets a TimeoutException
        /// while the action goes on in the background.
        /// </summary>
        private static void RunWithTimeout(Procedure action, TimeSpan timeout)
        {
            Exception failure = null;
            var done = new ManualResetEvent(false);
            var thread = new Thread(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception exception)
                    {
                        failure = exception;
                    }
                    finally
                    {
                        done.Set();
                    }
                }) { IsBackground = true };
            thread.Start();

            if (!done.WaitOne(timeout))
            {
                throw new TimeoutException("The work did not end within " + timeout + ".");
            }

            done.Close();
            if (failure != null)
            {
                throw new System.Reflection.TargetInvocationException(failure);
            }
        }

        private void OnUnhandledException(Exception exception)
        {
            IThreadsHelper threadsHelper = ThreadsHelper;
            if (threadsHelper != null)
            {
                threadsHelper.OnUnhandledException(exception);
                return;
            }

            TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch01, exception);
        }

        private sealed class OnceToken
        {
            public Thread Owner;
            public int Depth;
        }

        private sealed class LatestJob
        {
            public Timer Timer;
            public Procedure Method;
            public Procedure OnJobStart;
            public Procedure OnJobEnd;
            public Function<Exception, bool> OnJobException;
            public bool IsLongRunning;
            public TimeSpan Delay;
            public bool IsRunning;
            public bool IsPendingAfterRun;
        }
    }
}
