/*
 * Service-level view of one 3G connection: it exposes its IRasHelper, a task manager and the
 * device to use, and offers parameterless Connect, Disconnect, state, statistics and device
 * listing.
 */
using System;
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Exceptions;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IRasService : IService
    {
        IRasHelper RasHelper { get; }

        ITaskManager TaskManager { get; set; }

        CompositeDevice DeviceInfo { get; set; }

        #region Properties & events

        event EventHandler<ElementEventArgs<RasException>> ErrorOccured;

        #endregion

        #region Build connection

        /// <summary>
        /// Unlike IRasHelper.Connect, this takes no entry name and returns a bool instead of a
        /// handle.
        /// </summary>
        Boolean Connect();

        Boolean Disconnect();
        
        ConnectionState GetConnectionState();
        
        ConnectionStats GetStats();  

        IList<String> GetDevices();

        #endregion
    }
}
