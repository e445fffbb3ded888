/*
 * Relays signal-change callbacks from the Mobile Broadband COM API, received through the
 * MbnApi.IMbnSignalEvents interface it implements, to .NET subscribers held in one delegate field.
 * AddSignalState and RemoveSignalState change that field with a lock-free compare-and-swap retry
 * loop. OnSignalStateChange traces each notification and calls the subscribers with the signal
 * object as sender. It traces any exception they throw instead of letting it reach the caller.
 */
namespace Broadband.Connectivity {
    using System;
    using System.Threading;
    
    
    internal sealed class SignalEventSink : ComEventSinkBase<MbnApi.MbnInterfaceManagerClass, MbnApi.IMbnSignalEvents>, MbnApi.IMbnSignalEvents {
        private System.EventHandler signalStateChange;
        
        public SignalEventSink() {
        }
        
        /// <summary>
        /// If CompareExchange returns something other than the snapshot, another thread changed the
        /// list, so the loop retries from that newer value.
        /// </summary>
        public void AddSignalState(System.EventHandler value) {
            System.EventHandler handler = this.signalStateChange;
            System.EventHandler handler2;
            do {
                handler2 = handler;
                System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Combine(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.signalStateChange, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// Removing the only handler sets the field to null, which OnSignalStateChange treats as
        /// having no subscribers.
        /// </summary>
        public void RemoveSignalState(System.EventHandler value) {
            System.EventHandler handler = this.signalStateChange;
            System.EventHandler handler2;
            do {
                handler2 = handler;
                System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Remove(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.signalStateChange, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        public void OnSignalStateChange(MbnApi.IMbnSignal pSignal) {
            DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, LocalizedText.GetString(-1528227829));
            try {
                if ((this.signalStateChange != null)) {
                    this.signalStateChange(pSignal, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex) {
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }
    }
}
