/*
 * Extends IService with immediate, delayed and user-flagged refresh requests, a switch to ignore
 * refresh calls and a count of the calls ignored.
 */
using System;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IRefreshService : IService
    {
        bool IgnoreRefreshCalls { get; set; }
        int IgnoredRefreshCallsCount { get; }
        void Refresh();
        void RefreshImmediatly(bool isUserInitiated);
        void Refresh(TimeSpan delay);
    }
}
