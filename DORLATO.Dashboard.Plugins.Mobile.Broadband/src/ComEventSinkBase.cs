using System;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Connects this sink to the connection point of a COM coclass for the given events interface.
    /// </summary>
    internal class ComEventSinkBase<T0, T1> : ConnectionEventSourceBase where T0 : new()
    {
        #region Functions

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Advise()
        {
            // create the coclass and query the interfaces on it.
            T0 interfaceManager = new T0();

            // obtain a container from the COM interface
            MbnApi.IConnectionPointContainer interfaceManagerContainer = (MbnApi.IConnectionPointContainer)interfaceManager;

            // obtain a connection point from the container
            Guid interfaceManagerSinkInterfaceIID = typeof(T1).GUID;
            // The connection point is looked up by the IID of the events interface T1, so this
            // sink must implement T1.
            MbnApi.IConnectionPoint connectionPoint;
            interfaceManagerContainer.FindConnectionPoint(ref interfaceManagerSinkInterfaceIID, out connectionPoint);

            // Advise the connection point to send events to our event sink.
            uint cookie;
            // Advise registers this object with COM; the stored cookie is what later unadvising
            // needs.
            connectionPoint.Advise(this, out cookie);

            // Keep the connection point.
            this.ConnectionPoint(connectionPoint);

            // Keep the connection point cookie.
            this.AdviseCookie(cookie);
        }

        #endregion
    }
}
