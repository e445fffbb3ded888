/*
 * Keeps the subscribers to connection-state changes and decodes connection-state events for them.
 * Fire_Result routes every other event kind to a trace.
 */
using System;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO
{
    internal sealed partial class NdisCallback
    {
        /// <summary>
        /// Adding the same handler twice makes it run twice, and each removal takes away one
        /// instance.
        /// </summary>
        public void AddEventHandler(EventHandler<ElementEventArgs<ConnectionStatus>> handler)
        {
            ConnectionStateChangedHandler += handler;
        }

        public void RemoveEventHandler(EventHandler<ElementEventArgs<ConnectionStatus>> handler)
        {
            ConnectionStateChangedHandler -= handler;
        }

        /// <summary>
        /// The event's data is the connection state as one ASCII digit.
        /// </summary>
        private void InvokeConnectionStateChangedHandlers(byte data)
        {
            var state = NdisConversions.MapConnectionStateChar(data);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Ndis, "Connection state event: {0}", state);

            // Copying to a local means a handler removed on another thread after the null check
            // cannot cause a NullReferenceException.
            var handler = ConnectionStateChangedHandler;
            if (handler != null)
            {
                // The state is wrapped through FromLinkState, and this callback is the sender.
                handler(this, new ElementEventArgs<ConnectionStatus>(new ConnectionStatus(ConnectionStatus.FromLinkState(state))));
            }
        }

        /// <summary>
        /// Signal, service, statistics and the other events are only traced.
        /// </summary>
        private void InvokeHandlers(ModemEvent status, ref byte data, uint dataLength)
        {
            // Only the event kind and the length are traced, and the bytes at data are never read.
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Ndis, "Event {0}: {1} byte(s)", status, dataLength);
        }
    }
}
