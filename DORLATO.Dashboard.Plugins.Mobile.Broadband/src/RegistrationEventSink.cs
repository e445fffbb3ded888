/*
 * Receives registration callbacks from the Mobile Broadband API and forwards them to handlers kept
 * in four delegate fields. The three state notifications each write a trace line, then invoke
 * their handler with the IMbnRegistration as sender and empty event args. The set-register-mode
 * completion builds a ModemEventArgs from the request id and status, then also calls
 * ConnectionEventSourceBase.RaiseStatusEvent. Every callback catches and logs exceptions. Handlers
 * are added and removed through compare-and-swap loops, so registration needs no lock.
 */
using System;
using MbnApi;
using DORLATO.Dashboard.Core;

namespace Broadband.Connectivity
{
    internal sealed class RegistrationEventSink : ComEventSinkBase<MbnInterfaceManagerClass, IMbnRegistrationEvents>, IMbnRegistrationEvents
    {
        /// <summary>
        /// Filled by the AddPacketServiceHandler overload that takes
        /// EventHandler&lt;ModemEventArgs&gt;; invoked only by OnSetRegisterModeComplete.
        /// </summary>
        private EventHandler<ModemEventArgs> setRegisterModeCompleted;
        /// <summary>
        /// Filled by the AddPacketServiceHandler overload that takes a plain EventHandler; invoked
        /// by OnPacketServiceStateChange.
        /// </summary>
        private EventHandler packetServiceStateChanged;
        private EventHandler registerModeAvailable;
        private EventHandler registerStateChanged;

        /// <summary>
        /// The overload is chosen by the handler's type, so an EventHandler&lt;ModemEventArgs&gt;
        /// lands in setRegisterModeCompleted, not packetServiceStateChanged.
        /// </summary>
        public void AddPacketServiceHandler(EventHandler<ModemEventArgs> handler)
        {
            EventHandler<ModemEventArgs> current = setRegisterModeCompleted;
            EventHandler<ModemEventArgs> original;
            do
            {
                original = current;
                EventHandler<ModemEventArgs> combined = (EventHandler<ModemEventArgs>)System.Delegate.Combine(original, handler);
                // CompareExchange returns the value it found. If that equals the snapshot, the
                // combined list was published; otherwise another thread changed the field, and the
                // loop retries from that newer value.
                current = System.Threading.Interlocked.CompareExchange<EventHandler<ModemEventArgs>>(ref setRegisterModeCompleted, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Removes from setRegisterModeCompleted. Delegate.Remove drops the last matching entry, so
        /// a handler added twice must be removed twice.
        /// </summary>
        public void RemovePacketServiceHandler(EventHandler<ModemEventArgs> handler)
        {
            EventHandler<ModemEventArgs> current = setRegisterModeCompleted;
            EventHandler<ModemEventArgs> original;
            do
            {
                original = current;
                EventHandler<ModemEventArgs> remaining = (EventHandler<ModemEventArgs>)System.Delegate.Remove(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler<ModemEventArgs>>(ref setRegisterModeCompleted, remaining, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Same lock-free add, here into packetServiceStateChanged.
        /// </summary>
        public void AddPacketServiceHandler(EventHandler handler)
        {
            EventHandler current = packetServiceStateChanged;
            EventHandler original;
            do
            {
                original = current;
                EventHandler combined = (EventHandler)System.Delegate.Combine(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref packetServiceStateChanged, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Removes from packetServiceStateChanged with the same retry loop.
        /// </summary>
        public void RemovePacketServiceHandler(EventHandler handler)
        {
            EventHandler current = packetServiceStateChanged;
            EventHandler original;
            do
            {
                original = current;
                EventHandler remaining = (EventHandler)System.Delegate.Remove(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref packetServiceStateChanged, remaining, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Lock-free add into registerModeAvailable, raised by OnRegisterModeAvailable.
        /// </summary>
        public void AddRegisterModeHandler(EventHandler handler)
        {
            EventHandler current = registerModeAvailable;
            EventHandler original;
            do
            {
                original = current;
                EventHandler combined = (EventHandler)System.Delegate.Combine(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref registerModeAvailable, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Removes from registerModeAvailable; an absent handler leaves it unchanged.
        /// </summary>
        public void RemoveRegisterModeHandler(EventHandler handler)
        {
            EventHandler current = registerModeAvailable;
            EventHandler original;
            do
            {
                original = current;
                EventHandler remaining = (EventHandler)System.Delegate.Remove(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref registerModeAvailable, remaining, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Lock-free add into registerStateChanged, raised by OnRegisterStateChange.
        /// </summary>
        public void AddRegisterStateHandler(EventHandler handler)
        {
            EventHandler current = registerStateChanged;
            EventHandler original;
            do
            {
                original = current;
                EventHandler combined = (EventHandler)System.Delegate.Combine(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref registerStateChanged, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Removes from registerStateChanged with the same retry loop.
        /// </summary>
        public void RemoveRegisterStateHandler(EventHandler handler)
        {
            EventHandler current = registerStateChanged;
            EventHandler original;
            do
            {
                original = current;
                EventHandler remaining = (EventHandler)System.Delegate.Remove(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref registerStateChanged, remaining, original);
            }
            while ((object)current != (object)original);
        }

        public void OnPacketServiceStateChange(IMbnRegistration registration)
        {
            // The trace line is written before the subscriber check, so each notification is
            // logged even with no handlers.
            TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, StringResources.kg(-1528227759));
            try
            {
                if (packetServiceStateChanged != null)
                {
                    // The handler receives only the registration object; no state values travel in
                    // the event args.
                    packetServiceStateChanged((object)registration, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex)
            {
                // If one handler in a multicast list throws, the handlers after it are not called;
                // the exception is logged and swallowed here.
                TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }

        public void OnRegisterModeAvailable(IMbnRegistration registration)
        {
            // Logged before invoking, as in the other state notifications.
            TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, StringResources.kg(-1528227722));
            try
            {
                if (registerModeAvailable != null)
                {
                    registerModeAvailable((object)registration, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }

        public void OnRegisterStateChange(IMbnRegistration registration)
        {
            // Logged before invoking, as in the other state notifications.
            TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, StringResources.kg(-1528227736));
            try
            {
                if (registerStateChanged != null)
                {
                    registerStateChanged((object)registration, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }

        public void OnSetRegisterModeComplete(IMbnRegistration registration, uint requestId, int status)
        {
            // Unlike the three state callbacks, this one writes no trace line on entry.
            try
            {
                if (setRegisterModeCompleted != null)
                {
                    ModemEventArgs args;
                    ModemEventArgs created = new ModemEventArgs();
                    // The request id is stored in ResultCode, as in the PIN sink.
                    created.ResultCode(requestId);
                    created.StatusCode(status);
                    args = created;
                    setRegisterModeCompleted((object)registration, args);
                }

                // Raised after local handlers, and skipped if one of them throws.
                ConnectionEventSourceBase.RaiseStatusEvent((object)registration, requestId, status);
            }
            catch (System.Exception ex)
            {
                TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }
    }
}
