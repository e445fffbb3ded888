/*
 * Refreshable updater for one UpdateInfo type T that uses the 3G connection service and reports a
 * found version, a successful update and an ended update.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IUpdaterService<T> : IRefreshService
        where T : UpdateInfo
    {
        IConnection3GService Connection3GService { get; set; }

        event EventHandler<VersionEventArgs<T>> NewVersionFound;

        event EventHandler<UpdateEventArgs<T>> UpdateSucceeded;

        event EventHandler<UpdateEventArgs<T>> UpdateEnded;
    }
}
