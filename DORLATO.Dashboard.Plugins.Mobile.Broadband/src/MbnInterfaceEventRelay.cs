/*
 * Relays mobile-broadband interface arrival and removal callbacks to ordinary .NET EventHandler
 * subscribers. The class implements IMbnInterfaceManagerEvents, so its two callback methods are
 * where control enters. Subscribers are kept in two delegate fields, which the Add and Remove
 * methods update without locks. Each callback writes a verbose trace line and then invokes the
 * matching handler list. Any exception a handler throws is traced and not rethrown.
 */
namespace Broadband.Connectivity
{
    using MbnApi;
    using System;
    using System.Threading;

    internal sealed class MbnInterfaceEventRelay : ComEventSinkBase<MbnInterfaceManagerClass, IMbnInterfaceManagerEvents>, IMbnInterfaceManagerEvents
    {
        /// <summary>
        /// Combined delegate of every arrival subscriber, or null when there are none; it is
        /// written only through the compare-exchange loops below.
        /// </summary>
        private EventHandler mArrivalHandler;
        private EventHandler mRemovalHandler;

        public MbnInterfaceEventRelay()
        {
        }

        /// <summary>
        /// Lock-free add: the loop combines the value it last read with the new handler and stores
        /// the result only if the field still holds that value. Otherwise CompareExchange returns
        /// the newer list and the loop retries on it, so a concurrent add or remove is not
        /// overwritten.
        /// </summary>
        public void AddArrivalHandler(EventHandler value)
        {
            EventHandler handler;
            EventHandler mArrivalHandler = this.mArrivalHandler;
            do
            {
                handler = mArrivalHandler;
                EventHandler handler3 = (EventHandler) Delegate.Combine(handler, value);
                mArrivalHandler = Interlocked.CompareExchange<EventHandler>(ref this.mArrivalHandler, handler3, handler);
            }
            while (mArrivalHandler != handler);
        }

        /// <summary>
        /// Delegate.Remove drops the last occurrence of value. A handler that was never added
        /// leaves the list unchanged, and removing the only handler leaves null.
        /// </summary>
        public void RemoveArrivalHandler(EventHandler value)
        {
            EventHandler handler;
            EventHandler mArrivalHandler = this.mArrivalHandler;
            do
            {
                handler = mArrivalHandler;
                EventHandler handler3 = (EventHandler) Delegate.Remove(handler, value);
                mArrivalHandler = Interlocked.CompareExchange<EventHandler>(ref this.mArrivalHandler, handler3, handler);
            }
            while (mArrivalHandler != handler);
        }

        /// <summary>
        /// Same compare-exchange loop as AddArrivalHandler, applied to the removal list.
        /// </summary>
        public void AddRemovalHandler(EventHandler value)
        {
            EventHandler handler;
            EventHandler mRemovalHandler = this.mRemovalHandler;
            do
            {
                handler = mRemovalHandler;
                EventHandler handler3 = (EventHandler) Delegate.Combine(handler, value);
                mRemovalHandler = Interlocked.CompareExchange<EventHandler>(ref this.mRemovalHandler, handler3, handler);
            }
            while (mRemovalHandler != handler);
        }

        /// <summary>
        /// Same as RemoveArrivalHandler, applied to the removal list.
        /// </summary>
        public void RemoveRemovalHandler(EventHandler value)
        {
            EventHandler handler;
            EventHandler mRemovalHandler = this.mRemovalHandler;
            do
            {
                handler = mRemovalHandler;
                EventHandler handler3 = (EventHandler) Delegate.Remove(handler, value);
                mRemovalHandler = Interlocked.CompareExchange<EventHandler>(ref this.mRemovalHandler, handler3, handler);
            }
            while (mRemovalHandler != handler);
        }

        /// <summary>
        /// Exceptions from subscribers are caught here, so a failing handler stops the rest of the
        /// invocation list but never escapes this callback.
        /// </summary>
        public void OnInterfaceArrival(IMbnInterface pInterface)
        {
            DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, string.Concat(new object[] { "EventInterfaceArrivalReceived" }));
            try
            {
                if (this.mArrivalHandler != null)
                {
                    // The sender argument is the IMbnInterface itself, so subscribers read the
                    // interface from sender; EventArgs carries nothing.
                    this.mArrivalHandler(pInterface, EventArgs.Empty);
                }
            }
            catch (Exception exception)
            {
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, exception);
            }
        }

        /// <summary>
        /// Mirrors OnInterfaceArrival for the removal handler list.
        /// </summary>
        public void OnInterfaceRemoval(IMbnInterface pInterface)
        {
            DORLATO.Dashboard.Core.TraceWriter.WriteLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, string.Concat(new object[] { "EventRemovalArrivalReceived" }));
            try
            {
                if (this.mRemovalHandler != null)
                {
                    this.mRemovalHandler(pInterface, EventArgs.Empty);
                }
            }
            catch (Exception exception)
            {
                DORLATO.Dashboard.Core.TraceWriter.WriteException(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Verbose, DORLATO.Dashboard.Plugins.Mobile.Broadband.DiagnosticSwitches.MobileBroadband, exception);
            }
        }
    }
}
