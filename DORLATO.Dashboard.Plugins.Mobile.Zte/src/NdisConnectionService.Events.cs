/*
 * Forwards the shared server's connection-state events as this service's own
 * ConnectionStateChanged. It detaches from them on dispose, leaving the server running.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;

namespace DORLATO
{
    internal sealed partial class NdisConnectionService
    {
        private const string DiagnosticsSwitch = "ZTE NDIS: ";

        public void SetVirtualAdapter(Adapter adapter)
        {
            m_virtualAdapter = adapter;
        }

        private void OnConnectionStateChanged(object sender, ElementEventArgs<ConnectionStatus> e)
        {
            // Copying to a local keeps an unsubscribe on another thread from nulling the event
            // between the check and the call.
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                // The sender becomes this service, and the event arguments pass through unchanged.
                handler(this, e);
            }
        }

        /// <summary>
        /// Stops listening to the server, which stays up for the other services of the plug-in.
        /// </summary>
        private void Dispose(bool disposing)
        {
            // Only explicit disposal touches the server's callback. The finalizer path must not
            // reach other managed objects.
            if (disposing)
            {
                // Removal matches by target and method, so it detaches exactly the handler that
                // this instance added.
                s_serverManager.GetCallback().RemoveEventHandler(OnConnectionStateChanged);
            }
        }
    }
}
