/*
 * Refresh service exposing mobile and Wi-Fi MonitoredStats, a settable dongle connection service
 * and an EmptyMobileStatsChanged event.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IConnectionStatsService : IRefreshService
    {
        IDongleConnectionService DongleConnectionService { get; set; }
        MonitoredStats MobileStats { get; }
        MonitoredStats WifiStats { get; }

        event EventHandler EmptyMobileStatsChanged;

        void Initialize();
    }
}
