/*
 * Receives PIN manager callbacks from the Mobile Broadband COM API through the
 * MbnApi.IMbnPinManagerEvents interface it implements, and relays them to .NET subscribers.
 * Subscribers are held in two delegate fields, which the Add and Remove methods change with a
 * lock-free retry loop. OnGetPinStateComplete wraps the raw result in a PinEventArgs for its
 * subscribers and then forwards the same values to ConnectionEventSourceBase. OnPinListAvailable
 * only notifies its own subscribers. Exceptions thrown while relaying are written to the trace and
 * not passed back to the caller.
 */
namespace Broadband.Connectivity {
    using System;
    using System.Threading;
    
    
    internal sealed class PinManagerEventSink : ComEventSinkBase<MbnApi.MbnInterfaceManagerClass, MbnApi.IMbnPinManagerEvents>, MbnApi.IMbnPinManagerEvents, System.IDisposable {
        private System.EventHandler pinListAvailable;
        private System.EventHandler<PinEventArgs> getPinStateComplete;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PinManagerEventSink"/> class.
        /// </summary>
        public PinManagerEventSink() {
        }
        
        /// <summary>
        /// Adds a handler without a lock. It snapshots the field, builds the combined list, and
        /// CompareExchange stores that list only if the field still holds the snapshot. If another
        /// thread changed the field in the meantime, the returned value differs, becomes the new
        /// snapshot, and the loop retries. For example, with A stored and B and C added at once,
        /// one thread stores A+B; the other gets A+B back instead of A, retries and stores A+B+C.
        /// Combining into a null field yields just the new handler.
        /// </summary>
        public void AddPinListAvailable(System.EventHandler value) {
            System.EventHandler handler = this.pinListAvailable;
            System.EventHandler handler2;
            do {
                handler2 = handler;
                System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Combine(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.pinListAvailable, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// Uses the same retry loop as AddPinListAvailable, but with Delegate.Remove. Removing the
        /// only handler leaves the field null, and removing a handler that is not subscribed leaves
        /// the list unchanged.
        /// </summary>
        public void RemovePinListAvailable(System.EventHandler value) {
            System.EventHandler handler = this.pinListAvailable;
            System.EventHandler handler2;
            do {
                handler2 = handler;
                System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Remove(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.pinListAvailable, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// Uses the same lock-free add loop as AddPinListAvailable, here for the handlers of the
        /// PIN state completion.
        /// </summary>
        public void AddGetPinStateComplete(System.EventHandler<PinEventArgs> value) {
            System.EventHandler<PinEventArgs> handler = this.getPinStateComplete;
            System.EventHandler<PinEventArgs> handler2;
            do {
                handler2 = handler;
                System.EventHandler<PinEventArgs> handler3 = ((System.EventHandler<PinEventArgs>)(System.Delegate.Combine(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.getPinStateComplete, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        public void RemoveGetPinStateComplete(System.EventHandler<PinEventArgs> value) {
            System.EventHandler<PinEventArgs> handler = this.getPinStateComplete;
            System.EventHandler<PinEventArgs> handler2;
            do {
                handler2 = handler;
                System.EventHandler<PinEventArgs> handler3 = ((System.EventHandler<PinEventArgs>)(System.Delegate.Remove(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.getPinStateComplete, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// ResultCode receives the PIN info count and StatusCode the HRESULT passed to the
        /// callback. ConnectionEventSourceBase is called even when there are no subscribers. It is
        /// skipped if a subscriber throws, because both calls share one try block.
        /// </summary>
        public void OnGetPinStateComplete(MbnApi.IMbnPinManager pPinManager, MbnApi.MBN_PIN_INFO PinInfo, uint nPinInfoCount, int hrError) {
            try {
                if ((this.getPinStateComplete != null)) {
                    PinEventArgs e = new PinEventArgs();
                    e.ResultCode(nPinInfoCount);
                    e.StatusCode(hrError);
                    e.PinInfo(PinInfo);
                    this.getPinStateComplete(pPinManager, e);
                }
                ConnectionEventSourceBase.RaiseGenericEvent(pPinManager, nPinInfoCount, hrError, PinInfo);
            }
            catch (System.Exception ex) {
                // Swallowing the exception keeps it from propagating out of the callback into the
                // COM caller; it is only traced as a warning.
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }
        
        /// <summary>
        /// The trace line is written before the try block, so a failure there is not caught here.
        /// Subscribers get the PIN manager as sender and empty event args.
        /// </summary>
        public void OnPinListAvailable(MbnApi.IMbnPinManager pPinManager) {
            DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, LocalizedText.GetString(-1528227708));
            try {
                if ((this.pinListAvailable != null)) {
                    this.pinListAvailable(pPinManager, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex) {
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }
    }
}
