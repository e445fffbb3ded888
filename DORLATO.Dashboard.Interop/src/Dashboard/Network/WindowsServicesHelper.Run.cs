using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Interop
{
    internal sealed partial class WindowsServicesHelper
    {
        /// <summary>
        /// How long a query of the service manager may take before it is given up.
        /// </summary>
        private static readonly TimeSpan QueryTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Backing delegate of ServiceLaunched, raised when a service started by RunService is
        /// running.
        /// </summary>
        private EventHandler<ElementEventArgs<string>> IsServiceUp;

        public event EventHandler<ElementEventArgs<string>> ServiceLaunched
        {
            add
            {
                EventHandler<ElementEventArgs<string>> current = this.IsServiceUp;
                EventHandler<ElementEventArgs<string>> original;
                do
                {
                    original = current;
                    EventHandler<ElementEventArgs<string>> combined = (EventHandler<ElementEventArgs<string>>)Delegate.Combine(original, value);
                    current = Interlocked.CompareExchange(ref this.IsServiceUp, combined, original);
                }
                while (!object.ReferenceEquals(current, original));
            }
            remove
            {
                EventHandler<ElementEventArgs<string>> current = this.IsServiceUp;
                EventHandler<ElementEventArgs<string>> original;
                do
                {
                    original = current;
                    EventHandler<ElementEventArgs<string>> remaining = (EventHandler<ElementEventArgs<string>>)Delegate.Remove(original, value);
                    current = Interlocked.CompareExchange(ref this.IsServiceUp, remaining, original);
                }
                while (!object.ReferenceEquals(current, original));
            }
        }

        /// <summary>
        /// True when the service is installed and running.
        /// </summary>
        public bool IsReady(string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                return WindowsServicesHelper.IsRunning(service);
            }
        }

        /// <summary>
        /// Starts the service, and first the stopped services it depends on, reporting one step
        /// per service as the sequence is enumerated.
        /// </summary>
        public IEnumerable<ServiceRunStep> RunService(string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                foreach (ServiceRunStep step in this.StartService(service, serviceName))
                {
                    yield return step;
                }
            }
        }

        /// <summary>
        /// A service that is not installed, or whose state cannot be read, is not running.
        /// </summary>
        private static bool IsRunning(ServiceController service)
        {
            try
            {
                service.Refresh();
                return service.Status == ServiceControllerStatus.Running;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
            catch (NotImplementedException)
            {
                // Mono's ServiceController reads no state at all.
                return false;
            }
        }

        /// <summary>
        /// Runs the query on a pool thread and waits at most QueryTimeout for it; a query that
        /// has not finished by then gives default(T), and its late result is dropped.
        /// </summary>
        private static T RunWithTimeout<T>(Function<T> query)
        {
            T result = default(T);
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                object gate = new object();
                bool abandoned = false;
                ThreadPool.QueueUserWorkItem(delegate
                {
                    T value = query.Invoke();
                    lock (gate)
                    {
                        if (!abandoned)
                        {
                            result = value;
                            done.Set();
                        }
                    }
                });
                bool finished = done.WaitOne(WindowsServicesHelper.QueryTimeout);
                lock (gate)
                {
                    abandoned = true;
                    if (!finished)
                    {
                        return default(T);
                    }
                }
            }
            return result;
        }
    }
}
