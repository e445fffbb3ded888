/*
 * Event data carrying a connection state and an optional native handle.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
namespace DORLATO.DashBoard.Core.EventArguments
{
    public class ConnectionStateEventArgs:EventArgs
    {
        public ConnectionState  State { get; set; }
        public IntPtr? Handle { get; set; }
    }
}
