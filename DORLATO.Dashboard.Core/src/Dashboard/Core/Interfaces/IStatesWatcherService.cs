/*
 * Registers states with timeouts and moves to a state through GoState; TimeoutOccured carries a
 * state in ElementEventArgs.
 */
using System;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IStatesWatcherService<T>
    {
        void Initialize();
        void Register(T state, TimeSpan timeout);
        void GoState(T state);

        event EventHandler<ElementEventArgs<T>> TimeoutOccured;
    }
}
