/*
 * Works with RAS connections through native handles: Connect and GetConnectionHandle yield an
 * IntPtr from an entry name, which Disconnect, WaitForDisconnection, GetConnectionState and
 * GetConnectionStats then take. CreateConnection sets up an entry from a phone number and port,
 * GetDevices lists device names, and two events report state changes and RasException errors.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Exceptions;

namespace DORLATO.DashBoard.Core.Interfaces
{
	/// <summary>    
	/// Wrapper class for the Windows API which
	/// allows dealing with 3G or Remote Access
	/// Services (RAS) connections
	/// </summary>
    public interface IRasHelper : IService
    {
        String ServiceName { get;}

        ITaskManager TaskManager { get; set; }

        event EventHandler<ElementEventArgs<RasException>> ErrorOccured;

        IntPtr Connect(String entryName);

        Boolean Disconnect(IntPtr handle);

        Boolean WaitForDisconnection(IntPtr handle);

        Boolean CreateConnection(string entryName, string phoneNumber, string portName);

        event EventHandler<ConnectionStateEventArgs> ConnectionStateChanged;

        IntPtr GetConnectionHandle(String entryName);

        /// <summary>
        /// The handle is passed by ref, so the call may replace the caller's handle value.
        /// </summary>
        ConnectionState GetConnectionState(ref IntPtr intPtr);

        ConnectionStats GetConnectionStats(IntPtr Handle);

        IList<String> GetDevices();
    }

}
