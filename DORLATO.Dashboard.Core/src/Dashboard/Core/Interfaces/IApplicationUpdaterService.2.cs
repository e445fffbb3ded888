/*
 * Application updater service, adding events for file downloads and for launching the application
 * installation to the generic updater, refresh and service contracts.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IApplicationUpdaterService : IUpdaterService<ApplicationUpdateInfo>, IRefreshService, IService
    {
        event EventHandler<UpdateDownloadEventArgs> DownloadingFile;

        event EventHandler<LaunchArgs> InstallApplication;
    }
}
