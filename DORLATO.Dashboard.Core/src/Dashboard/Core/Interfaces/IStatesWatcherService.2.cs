/*
 * Registers a timeout per state, moves between states through GoState, and raises TimeoutOccured
 * carrying a state.
 */
using System;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IStatesWatcherService<T>
    {
        void Initialize();

        void Register(T state, TimeSpan timeout);

        void GoState(T state);

        event EventHandler<ElementEventArgs<T>> TimeoutOccured;
    }
}
