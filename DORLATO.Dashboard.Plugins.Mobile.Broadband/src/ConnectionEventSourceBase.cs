/*
 * Base for COM connection-point event sources. A derived class's Advise runs during construction,
 * and Dispose or the finalizer later calls Unadvise with the stored cookie once a connection point
 * has been stored through the protected setter. Subscribers go into two static delegate fields,
 * which are updated without locks through compare-and-swap loops. RaiseStatusEvent and
 * RaiseGenericEvent call those lists synchronously and write a verbose trace line when no handler
 * marks the event handled.
 */
using System;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Base for COM event sources. The handler lists are static, so every instance shares them and
    /// any source can raise them.
    /// </summary>
    internal abstract class ConnectionEventSourceBase : IDisposable
    {
        /// <summary>
        /// A null value means no subscribers; the Raise methods check for null before invoking.
        /// </summary>
        private static EventHandler<ModemEventArgs> sharedStatusHandlers;
        private static EventHandler<GenericEventArgs<object>> sharedGenericHandlers;
        private string sourceName;
        /// <summary>
        /// Stays null until a derived class stores it; Dispose treats null as nothing to unadvise.
        /// </summary>
        private IConnectionPoint connectionPoint;
        private uint adviseCookie;

        /// <summary>
        /// Advise is virtual and runs from the base constructor, before any derived constructor
        /// body, so derived fields set there are still unset.
        /// </summary>
        public ConnectionEventSourceBase()
        {
            Advise();
        }

        protected abstract void Advise();

        public string SourceName()
        {
            return sourceName;
        }

        public void SourceName(string value)
        {
            sourceName = value;
        }

        protected IConnectionPoint ConnectionPoint()
        {
            return connectionPoint;
        }

        protected void ConnectionPoint(IConnectionPoint value)
        {
            connectionPoint = value;
        }

        protected uint AdviseCookie()
        {
            return adviseCookie;
        }

        protected void AdviseCookie(uint value)
        {
            adviseCookie = value;
        }

        /// <summary>
        /// Overload resolution by delegate type picks this method for ModemEventArgs handlers, so
        /// despite the name it updates the status list that RaiseStatusEvent invokes.
        /// </summary>
        public static void AddSharedGenericHandler(EventHandler<ModemEventArgs> handler)
        {
            EventHandler<ModemEventArgs> current = sharedStatusHandlers;
            EventHandler<ModemEventArgs> original;
            do
            {
                original = current;
                // Delegates are immutable, so Combine builds a new list from the snapshot and
                // leaves the shared field untouched until the swap.
                EventHandler<ModemEventArgs> combined = (EventHandler<ModemEventArgs>)System.Delegate.Combine(original, handler);
                // The swap only succeeds if the field still holds the snapshot. For example, if A
                // reads null and B stores H2 first, A gets H2 back, sees H2 != null and retries by
                // combining with H2, so neither handler is lost.
                current = System.Threading.Interlocked.CompareExchange<EventHandler<ModemEventArgs>>(ref sharedStatusHandlers, combined, original);
            }
            while ((object)current != (object)original);
        }

        public static void RemoveSharedGenericHandler(EventHandler<ModemEventArgs> handler)
        {
            EventHandler<ModemEventArgs> current = sharedStatusHandlers;
            EventHandler<ModemEventArgs> original;
            do
            {
                original = current;
                // Delegate.Remove drops the last occurrence of the handler; removing an absent
                // handler leaves the list unchanged, and removing the only one yields null.
                EventHandler<ModemEventArgs> remaining = (EventHandler<ModemEventArgs>)System.Delegate.Remove(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler<ModemEventArgs>>(ref sharedStatusHandlers, remaining, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Overload for the generic list read by RaiseGenericEvent; it uses the same retry loop.
        /// </summary>
        public static void AddSharedGenericHandler(EventHandler<GenericEventArgs<object>> handler)
        {
            EventHandler<GenericEventArgs<object>> current = sharedGenericHandlers;
            EventHandler<GenericEventArgs<object>> original;
            do
            {
                original = current;
                EventHandler<GenericEventArgs<object>> combined = (EventHandler<GenericEventArgs<object>>)System.Delegate.Combine(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler<GenericEventArgs<object>>>(ref sharedGenericHandlers, combined, original);
            }
            while ((object)current != (object)original);
        }

        public static void RemoveSharedGenericHandler(EventHandler<GenericEventArgs<object>> handler)
        {
            EventHandler<GenericEventArgs<object>> current = sharedGenericHandlers;
            EventHandler<GenericEventArgs<object>> original;
            do
            {
                original = current;
                EventHandler<GenericEventArgs<object>> remaining = (EventHandler<GenericEventArgs<object>>)System.Delegate.Remove(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler<GenericEventArgs<object>>>(ref sharedGenericHandlers, remaining, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Passes false so that COM failures during finalization are logged, not thrown.
        /// </summary>
        ~ConnectionEventSourceBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unadvise uses the cookie from Advise; if Advise never set the connection point,
        /// ConnectionPoint() is null and nothing is unadvised.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (ConnectionPoint() == null)
            {
                return;
            }

            try
            {
                ConnectionPoint().Unadvise(AdviseCookie());
                // Clearing after a successful Unadvise makes any later Dispose return early. If
                // Unadvise throws, the field stays set and a later call tries again.
                ConnectionPoint(null);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // COM errors are rethrown on an explicit Dispose but only logged from the
                // finalizer, where throwing would end the process.
                if (disposing)
                {
                    throw;
                }

                TraceWriter.WriteException(TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, (System.Exception)ex);
            }
        }

        /// <summary>
        /// Handlers mark the event as handled through HandledEventArgs. If none are attached or
        /// none set Handled, the result and status codes are traced.
        /// </summary>
        protected static void RaiseStatusEvent(object sender, uint resultCode, int statusCode)
        {
            bool handled = false;
            // With no subscribers, no event arguments are built and the codes go straight to the
            // trace.
            if (sharedStatusHandlers != null)
            {
                ModemEventArgs args;
                ModemEventArgs created = new ModemEventArgs();
                created.ResultCode(resultCode);
                created.StatusCode(statusCode);
                args = created;
                // Handlers run on the caller's thread. An exception from a handler leaves this
                // method before the trace step.
                sharedStatusHandlers(sender, args);
                // Handled is read only after every handler in the list has run.
                handled = args.Handled;
            }

            if (!handled)
            {
                TraceWriterLevel level = TraceWriterLevel.Verbose;
                System.Diagnostics.BooleanSwitch traceSwitch = DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband;
                // The format receives two values, the result code and then the status code.
                string format = StringResources.kg(-1528227141);
                object[] values = new object[2];
                values[0] = resultCode;
                values[1] = statusCode;
                TraceWriter.WriteFormattedLine(level, traceSwitch, format, values);
            }
        }

        /// <summary>
        /// Same flow as RaiseStatusEvent, adding the operation's data object to the event and to
        /// the trace line.
        /// </summary>
        protected static void RaiseGenericEvent(object sender, uint resultCode, int statusCode, object data)
        {
            bool handled = false;
            if (sharedGenericHandlers != null)
            {
                GenericEventArgs<object> args;
                GenericEventArgs<object> created = new GenericEventArgs<object>();
                created.ResultCode(resultCode);
                created.StatusCode(statusCode);
                // The data object travels to the handlers in Result and also appears as the third
                // trace value.
                created.Result(data);
                args = created;
                sharedGenericHandlers(sender, args);
                handled = args.Handled;
            }

            if (!handled)
            {
                TraceWriterLevel level = TraceWriterLevel.Verbose;
                System.Diagnostics.BooleanSwitch traceSwitch = DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband;
                // A separate format from the status event, filled with three values: result code,
                // status code, data.
                string format = StringResources.kg(-1528227204);
                object[] values = new object[3];
                values[0] = resultCode;
                values[1] = statusCode;
                values[2] = data;
                TraceWriter.WriteFormattedLine(level, traceSwitch, format, values);
            }
        }
    }
}
