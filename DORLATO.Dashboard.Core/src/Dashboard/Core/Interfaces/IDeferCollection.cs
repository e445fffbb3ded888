/*
 * DeferRefresh returns an IDisposable; notify events suspend and resume by separate calls.
 */
using System;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IDeferCollection
    {
        IDisposable DeferRefresh();
        void SuspendNotifyEvents();
        void ResumeNotifyEvents();
    }
}
