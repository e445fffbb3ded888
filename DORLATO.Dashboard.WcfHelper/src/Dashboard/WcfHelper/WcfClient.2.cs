/*
 * Wraps calls on a WCF channel of type T in two nested retry loops and replaces the channel
 * whenever it faults. Init must run first, since it stores the factory and creates the first proxy
 * that callers reach through Proxy. Execute runs an inner loop for EndpointNotFoundException,
 * which asks OnServiceDown after each failure, inside an outer loop for other
 * CommunicationException failures.
 */
using System;
using System.ServiceModel;
using DORLATO.DashBoard.Core;

namespace DORLATO.DashBoard.WcfHelper
{
    public abstract partial class WcfClient<T> where T : class
    {
        private ChannelFactory<T> myFactory;
        private T myProxy;
        private bool rce;
        private int connectionRetry;
        private int communicationRetry;

        protected abstract bool OnServiceDown();

        public WcfClient()
        {
            // Defaults to rethrowing, so no retry happens unless a caller turns this off.
            RaiseCommunicationExceptions = true;
        }

        protected ChannelFactory<T> Factory
        {
            get { return myFactory; }
            set { myFactory = value; }
        }

        protected internal T Proxy
        {
            get { return myProxy; }
            set { myProxy = value; }
        }

        public bool RaiseCommunicationExceptions
        {
            get { return rce; }
            set { rce = value; }
        }

        public int MaxConnectionRetry
        {
            get { return connectionRetry; }
            set { connectionRetry = value; }
        }

        public int MaxCommunicationRetry
        {
            get { return communicationRetry; }
            set { communicationRetry = value; }
        }

        protected void Init(ChannelFactory<T> factory)
        {
            Factory = factory;
            CreateProxy();
        }

        private void CreateProxy()
        {
            Proxy = Factory.CreateChannel();
            ICommunicationObject co = (ICommunicationObject)Proxy;
            // Each new channel gets this handler, so a fault triggers its own replacement.
            co.Faulted += CreateProxy;
        }

        private void CreateProxy(Object sender, EventArgs e)
        {
            TraceWriter.WriteLine(Tracing.APP_WCF, TraceStrings.RECREATING_PROXY);
            ICommunicationObject co = (ICommunicationObject)sender;
            // Abort releases the faulted channel and unhooking drops the handler from it before a
            // fresh channel is created, stored in Proxy and hooked.
            co.Abort();
            co.Faulted -= CreateProxy;
            CreateProxy();
        }

        protected R Execute<R>(R exceptionResult, Function<R> function)
        {
            // EndpointNotFoundException derives from CommunicationException, so the inner loop
            // catches it first; when the inner loop gives up it returns exceptionResult, which the
            // outer loop passes back without retrying.
            return RetryExecution<R, CommunicationException>
               (exceptionResult, () => RetryExecution<R, EndpointNotFoundException>
                  (exceptionResult, function, MaxConnectionRetry, OnServiceDown), MaxCommunicationRetry, null);
        }

        protected void Execute(Procedure procedure)
        {
            RetryExecution<CommunicationException>(
                () => RetryExecution<EndpointNotFoundException>
                        (procedure, MaxConnectionRetry, OnServiceDown), MaxCommunicationRetry, null);
        }

        private R RetryExecution<R, TException>(R defaultResult, Function<R> function, int retryCount, Function<bool> abort) where TException : Exception
        {
            // Makes retryCount + 1 attempts, e.g. 2 gives three calls; a negative count makes no
            // call and returns defaultResult.
            for (int ii = 0; ii <= retryCount; ii++)
            {
                try
                {
                    return function();
                }
                catch (TException ex)
                {
                    // Rethrowing here skips any remaining attempts.
                    if (RaiseCommunicationExceptions)
                        throw;
                    TraceWriter.WriteLine(Tracing.APP_WCF, ex.Message);
                    // A true result from abort ends retrying at once; with a null abort every
                    // failure is retried until the attempts run out.
                    if (abort != null && abort())
                        break;
                }
            }
            return defaultResult;
        }
    }
}
