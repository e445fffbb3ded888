/*
 * Extends IRefreshService and IService with an Initialize call, a connection check, current
 * statistics, and events for connecting, disconnecting and state changes, alongside the list of
 * adapters and the connection in use.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using BusinessEntities;

    using EventArguments;
    using DORLATO.DashBoard.Core.BusinessEntities;
    using DORLATO.DashBoard.Core.EventArguments;
    using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

    /// <summary>
    /// Tracks the LAN adapters and the state of the current LAN connection.
    /// </summary>
    public interface ILanService : IRefreshService, IService
    {
        LanInfo CurrentConnection { get; }

        IThreadSafeList<LanInfo> LanAdapters { get; }

        void Initialize();

        ConnectionStats GetStats();

        bool IsConnected();

        event EventHandler Connected;

        event EventHandler Disconnected;

        /// <summary>
        /// ConnectionState here is the DORLATO.DashBoard.Core.BusinessEntities type named by the
        /// using alias at the top of the file.
        /// </summary>
        event EventHandler<ElementEventArgs<ConnectionState>> ConnectionStateChanged;
    }
}
