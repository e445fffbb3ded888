namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Describes an error that a connection reported: its native code, a readable message, the
    /// state the connection is in because of it, and whether connecting or disconnecting may
    /// still be tried.
    /// </summary>
    public class ConnectionErrorInfo
    {
        public ConnectionErrorInfo(uint code, string message, DORLATO.DashBoard.Core.BusinessEntities.ConnectionState state, bool canConnect, bool canDisconnect)
        {
            Code = code;
            Message = message;
            State = state;
            CanConnect = canConnect;
            CanDisconnect = canDisconnect;
        }

        /// <summary>
        /// The native error code (RAS, NDIS driver, mobile broadband or device web API).
        /// </summary>
        public uint Code { get; private set; }

        /// <summary>
        /// May be null when no message is known for the code.
        /// </summary>
        public string Message { get; private set; }

        public DORLATO.DashBoard.Core.BusinessEntities.ConnectionState State { get; private set; }

        public bool CanConnect { get; private set; }

        public bool CanDisconnect { get; private set; }
    }
}
