using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;

namespace DORLATO
{
    internal sealed partial class NdisApiHelper
    {
        /// <summary>
        /// The session state this helper drives; the factory hands it the plug-in's API.
        /// </summary>
        internal NdisInteropState _Internal
        {
            get { return _InternalState; }
            private set { _InternalState = value; }
        }

        public void SetAdapter(Adapter adapter)
        {
            _Adapter = adapter;
        }

        private void _internal_ConnectionStateChanged(object sender, ElementEventArgs<ConnectionStatus> e)
        {
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Stops listening to the session state; the API itself stays open for the plug-in's other
        /// helpers.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing && _InternalState != null)
            {
                _InternalState.ConnectionStateChanged -= _internal_ConnectionStateChanged;
                _InternalState.Dispose();
            }
        }
    }
}
