using System;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Interop
{
    internal partial class RasConnectionService
    {
        private sealed partial class ConnectionCallbackState
        {
            /// <summary>
            /// Polls the owner's current connection, keeps the state and error found, and gives
            /// back the handle to store: the same one, or the one the poll looked up or cleared.
            /// </summary>
            public IntPtr RefreshState()
            {
                IntPtr handle = this.Owner.GetConnectionHandle();
                this.State = this.Owner.PollConnectionState(ref handle, out this.ErrorInfo);
                return handle;
            }
        }
    }
}
