/*
 * Updater for application updates that adds an AutoUpdate switch, and events for downloading a
 * file and for installing the application.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IApplicationUpdaterService : IUpdaterService<ApplicationUpdateInfo>
    {
        bool AutoUpdate { get; set; }

        event EventHandler<UpdateDownloadEventArgs> DownloadingFile;

        event EventHandler<InstallApplicationEventArgs> InstallApplication;
    }
}
