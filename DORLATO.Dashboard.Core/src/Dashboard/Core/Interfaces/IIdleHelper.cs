/*
 * Combines the service and disposable contracts with an Idle event, an idle flag, a settable due
 * time and a wake-up call.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    public interface IIdleHelper : IService, IDisposable
    {
        event EventHandler Idle;

        bool IsIdle { get; }

        TimeSpan IdleDueTime { get; set; }

        void WakeUp();
    }
}
