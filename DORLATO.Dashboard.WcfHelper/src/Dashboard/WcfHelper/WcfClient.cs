/*
 * Wraps a WCF channel of contract T for subclasses, which call Init with a ChannelFactory and then
 * run service calls through Execute. When the channel faults, it is aborted and a new one is
 * created from the same factory, so Proxy is replaced under callers. Execute nests two retry
 * loops. The inner loop repeats on EndpointNotFoundException and asks OnServiceDown whether to
 * stop; the outer loop repeats on other CommunicationExceptions.
 */
using System;
using System.ServiceModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.WcfHelper
{
    public abstract class WcfClient<T>
        where T : class
    {
        private ChannelFactory<T> factory;

        private T proxy;

        private bool raiseCommunicationExceptions;

        private int maxConnectionRetry;

        private int maxCommunicationRetry;

        protected ChannelFactory<T> Factory
        {
            get
            {
                return factory;
            }

            set
            {
                factory = value;
            }
        }

        protected internal T Proxy
        {
            get
            {
                return proxy;
            }

            set
            {
                proxy = value;
            }
        }

        public bool RaiseCommunicationExceptions
        {
            get
            {
                return raiseCommunicationExceptions;
            }

            set
            {
                raiseCommunicationExceptions = value;
            }
        }

        public int MaxConnectionRetry
        {
            get
            {
                return maxConnectionRetry;
            }

            set
            {
                maxConnectionRetry = value;
            }
        }

        public int MaxCommunicationRetry
        {
            get
            {
                return maxCommunicationRetry;
            }

            set
            {
                maxCommunicationRetry = value;
            }
        }

        /// <summary>
        /// Because this defaults to true, every matching exception is rethrown on the first failure
        /// and no retry happens until a caller sets it to false.
        /// </summary>
        protected WcfClient()
        {
            RaiseCommunicationExceptions = true;
        }

        /// <summary>
        /// Must run before Execute; until then Proxy is null.
        /// </summary>
        protected void Init(ChannelFactory<T> factory)
        {
            Factory = factory;
            Init();
        }

        private void Init()
        {
            Proxy = Factory.CreateChannel();
            ICommunicationObject communicationObject = (ICommunicationObject)Proxy;
            communicationObject.Faulted += communicationObject_Faulted;
        }

        void communicationObject_Faulted(object sender, EventArgs e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, TraceSwitches.DebugSwitch, "Faulted event raised");
            ICommunicationObject communicationObject = (ICommunicationObject)sender;
            try
            {
                communicationObject.Abort();
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.DebugSwitch, ex);
            }
            // Detaching from the dead channel first keeps it from calling back into this client,
            // since Init subscribes the new channel again.
            communicationObject.Faulted -= communicationObject_Faulted;
            Init();
        }

        protected TResult Execute<TResult>(TResult exceptionResult, Function<TResult> function)
        {
            using (var traceWriterTaskDecorator = new TraceWriterTaskDecorator(function))
            {
                // With MaxConnectionRetry 2, MaxCommunicationRetry 1 and retries enabled, each
                // outer attempt makes up to 3 endpoint attempts and there are up to 2 outer
                // attempts. If the endpoint attempts run out, the inner loop returns
                // exceptionResult rather than throwing, so the outer loop returns it without
                // retrying.
                return Execute<TResult, CommunicationException>(exceptionResult, () => Execute<TResult, EndpointNotFoundException>(exceptionResult, function, MaxConnectionRetry, OnServiceDown), MaxCommunicationRetry, null);
            }
        }

        protected void Execute(Procedure procedure)
        {
            using (var traceWriterTaskDecorator = new TraceWriterTaskDecorator(procedure))
            {
                Execute<object>(null, () =>
                {
                    procedure();
                    return null;
                });
            }
        }

        private TResult Execute<TResult, TException>(TResult exceptionResult, Function<TResult> function, int retry, Function<bool> retryAction)
            where TException : Exception
        {
            string message = "Before " + TraceWriter.ThreadTaskName;
            // Makes retry + 1 attempts. A retry of 0 means a single attempt, and a negative value
            // returns exceptionResult without calling the function.
            for (int i = 0; i <= retry; i++)
            {
                try
                {
                    if (i > 0)
                    {
                        TraceWriter.WriteLine(TraceWriterLevel.Verbose, TraceSwitches.DebugSwitch, "Retrying...");
                    }
                    return ExecutionHelper.ExecuteMeteredFunc(function, message);
                }
                catch (Exception ex)
                {
                    if (!(ex is TException)) throw;
                    // if there was a communication exception and the retry attempt was successful anyway
                    // the previous exception is silent and is not raised
                    if (RaiseCommunicationExceptions) throw;
                    TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.DebugSwitch, ex);
                    // A true result from the retry action abandons the remaining attempts and
                    // falls through to exceptionResult.
                    if (retryAction != null && retryAction())
                    {
                        break;
                    }
                }
            }
            return exceptionResult;
        }

        /// <summary>
        /// Called after each failed endpoint attempt; return true to stop retrying.
        /// </summary>
        protected abstract bool OnServiceDown();
    }
}
