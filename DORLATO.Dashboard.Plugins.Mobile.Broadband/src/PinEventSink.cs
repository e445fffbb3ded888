/*
 * Receives PIN completion callbacks from the Mobile Broadband API and turns each into a
 * PinEventArgs tagged with the operation kind. It passes that to the handlers registered through
 * AddPinHandler, then to ConnectionEventSourceBase.RaiseGenericEvent. All five callbacks share
 * RaisePinEvent, so ordering and error handling are the same for every PIN operation. Handlers are
 * added and removed without locks, so registration can run on any thread.
 */
using System;
using MbnApi;

namespace Broadband.Connectivity
{
    internal sealed class PinEventSink : ComEventSinkBase<MbnInterfaceManagerClass, IMbnPinEvents>, IMbnPinEvents
    {
        private EventHandler<PinEventArgs> pinCompleted;

        /// <summary>
        /// Takes a snapshot, combines the handler into it, and publishes the result with
        /// CompareExchange only if the field still holds the snapshot. If two threads add at once,
        /// the loser sees a changed value and retries with the winner's list, so neither handler is
        /// lost.
        /// </summary>
        public void AddPinHandler(EventHandler<PinEventArgs> handler)
        {
            EventHandler<PinEventArgs> current = pinCompleted;
            EventHandler<PinEventArgs> original;
            do
            {
                original = current;
                EventHandler<PinEventArgs> combined = (EventHandler<PinEventArgs>)System.Delegate.Combine(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler<PinEventArgs>>(ref pinCompleted, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Same retry loop with Delegate.Remove. Removing a handler that was never added leaves the
        /// list unchanged.
        /// </summary>
        public void RemovePinHandler(EventHandler<PinEventArgs> handler)
        {
            EventHandler<PinEventArgs> current = pinCompleted;
            EventHandler<PinEventArgs> original;
            do
            {
                original = current;
                EventHandler<PinEventArgs> remaining = (EventHandler<PinEventArgs>)System.Delegate.Remove(original, handler);
                current = System.Threading.Interlocked.CompareExchange<EventHandler<PinEventArgs>>(ref pinCompleted, remaining, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Each callback only supplies its operation kind; MBN_PIN_INFO is a struct, so
        /// RaisePinEvent receives a copy and nothing written to it flows back through the ref
        /// parameter.
        /// </summary>
        public void OnChangeComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestId, int status)
        {
            RaisePinEvent(PinEventType.Change, pin, pinInfo, requestId, status);
        }

        public void OnDisableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestId, int status)
        {
            RaisePinEvent(PinEventType.Disable, pin, pinInfo, requestId, status);
        }

        public void OnEnableComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestId, int status)
        {
            RaisePinEvent(PinEventType.Enable, pin, pinInfo, requestId, status);
        }

        public void OnEnterComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestId, int status)
        {
            RaisePinEvent(PinEventType.Enter, pin, pinInfo, requestId, status);
        }

        public void OnUnblockComplete(IMbnPin pin, ref MBN_PIN_INFO pinInfo, uint requestId, int status)
        {
            RaisePinEvent(PinEventType.Unblock, pin, pinInfo, requestId, status);
        }

        private void RaisePinEvent(PinEventType eventType, IMbnPin pin, MBN_PIN_INFO pinInfo, uint requestId, int status)
        {
            try
            {
                // With no subscribers no args object is built, but the generic event below still
                // fires.
                if (pinCompleted != null)
                {
                    PinEventArgs args;
                    PinEventArgs created = new PinEventArgs();
                    created.ResultCode(requestId);
                    created.StatusCode(status);
                    created.EventType(eventType);
                    created.PinInfo(pinInfo);
                    args = created;
                    // The sender is the IMbnPin whose operation completed.
                    pinCompleted((object)pin, args);
                }

                // Runs after the subscribers and is skipped if one of them throws, because one
                // catch covers both calls.
                ConnectionEventSourceBase.RaiseGenericEvent((object)pin, requestId, status, (object)pinInfo);
            }
            catch (System.Exception ex)
            {
                // Exceptions are logged at verbose level and swallowed, so none propagate back to
                // the API's callback.
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }
    }
}
