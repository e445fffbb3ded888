/*
 * Refreshable service exposing the highlighted network connection and its main connection type,
 * with a change event and an Initialize call.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using BusinessEntities;
    using DORLATO.DashBoard.Core.BusinessEntities;

    public interface IMainConnectionService : IRefreshService
    {
        INetworkInformation HighlightedConnection { get; }

        MainConnectionType MainConnectionType { get; }

        event EventHandler MainConnectionChanged;

        void Initialize();
    }
}
