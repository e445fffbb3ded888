/*
 * Receives radio callbacks from the Mobile Broadband COM API through the MbnApi.IMbnRadioEvents
 * interface it implements, and relays them to .NET subscribers held in two delegate fields. The
 * Add and Remove methods update those fields with a compare-and-swap retry loop, so concurrent
 * subscription needs no lock. OnRadioStateChange traces the notification and passes the radio
 * object to its subscribers. OnSetSoftwareRadioStateComplete packs the reported state and HRESULT
 * into ModemEventArgs and then forwards them to ConnectionEventSourceBase. Exceptions raised while
 * relaying are traced as warnings and not returned to the caller.
 */
namespace Broadband.Connectivity {
    using System;
    using System.Threading;
    
    
    internal sealed class RadioEventSink : ComEventSinkBase<MbnApi.MbnInterfaceManagerClass, MbnApi.IMbnRadioEvents>, MbnApi.IMbnRadioEvents {
        private System.EventHandler radioStateChange;
        private System.EventHandler<ModemEventArgs> setSoftwareRadioStateComplete;
        
        public RadioEventSink() {
        }
        
        /// <summary>
        /// Snapshot, combine, then CompareExchange. The new list is stored only if the field still
        /// equals the snapshot. Otherwise the value another thread stored becomes the snapshot and
        /// the loop runs again, so no concurrent add is lost.
        /// </summary>
        public void AddRadioState(System.EventHandler value) {
            System.EventHandler handler = this.radioStateChange;
            System.EventHandler handler2;
            do {
                handler2 = handler;
                System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Combine(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.radioStateChange, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// Delegate.Remove drops the handler from the snapshot inside the same retry loop. If it
        /// was the last handler, the field becomes null and OnRadioStateChange stops invoking
        /// anything.
        /// </summary>
        public void RemoveRadioState(System.EventHandler value) {
            System.EventHandler handler = this.radioStateChange;
            System.EventHandler handler2;
            do {
                handler2 = handler;
                System.EventHandler handler3 = ((System.EventHandler)(System.Delegate.Remove(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.radioStateChange, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// Uses the same lock-free add loop for the completion handlers; combining into a null
        /// field stores the given handler alone.
        /// </summary>
        public void AddSoftwareRadioStateComplete(System.EventHandler<ModemEventArgs> value) {
            System.EventHandler<ModemEventArgs> handler = this.setSoftwareRadioStateComplete;
            System.EventHandler<ModemEventArgs> handler2;
            do {
                handler2 = handler;
                System.EventHandler<ModemEventArgs> handler3 = ((System.EventHandler<ModemEventArgs>)(System.Delegate.Combine(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.setSoftwareRadioStateComplete, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// Mirrors RemoveRadioState for the completion handlers. A handler that is not subscribed
        /// leaves the list as it was, and the compare-and-swap then succeeds on the first pass.
        /// </summary>
        public void RemoveSoftwareRadioStateComplete(System.EventHandler<ModemEventArgs> value) {
            System.EventHandler<ModemEventArgs> handler = this.setSoftwareRadioStateComplete;
            System.EventHandler<ModemEventArgs> handler2;
            do {
                handler2 = handler;
                System.EventHandler<ModemEventArgs> handler3 = ((System.EventHandler<ModemEventArgs>)(System.Delegate.Remove(handler2, value)));
                handler = System.Threading.Interlocked.CompareExchange(ref this.setSoftwareRadioStateComplete, handler3, handler2);
            }
            while ((handler != handler2));
        }
        
        /// <summary>
        /// The trace line sits outside the try block, so only exceptions from subscribers are
        /// caught and traced.
        /// </summary>
        public void OnRadioStateChange(MbnApi.IMbnRadio pRadio) {
            DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, LocalizedText.GetString(-1528227653));
            try {
                if ((this.radioStateChange != null)) {
                    this.radioStateChange(pRadio, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex) {
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }
        
        /// <summary>
        /// ResultCode carries the software radio state reported by the callback and StatusCode its
        /// HRESULT. RaiseStatusEvent runs even with no subscribers. It does not run when a
        /// subscriber throws first, since both calls share the try block.
        /// </summary>
        public void OnSetSoftwareRadioStateComplete(MbnApi.IMbnRadio pRadio, uint SoftwareRadioState, int hrError) {
            try {
                if ((this.setSoftwareRadioStateComplete != null)) {
                    ModemEventArgs e = new ModemEventArgs();
                    e.ResultCode(SoftwareRadioState);
                    e.StatusCode(hrError);
                    this.setSoftwareRadioStateComplete(pRadio, e);
                }
                ConnectionEventSourceBase.RaiseStatusEvent(pRadio, SoftwareRadioState, hrError);
            }
            catch (System.Exception ex) {
                // Exceptions from subscribers or from RaiseStatusEvent end here as a warning trace
                // instead of reaching the COM caller.
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Warning, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, ex);
            }
        }
    }
}
