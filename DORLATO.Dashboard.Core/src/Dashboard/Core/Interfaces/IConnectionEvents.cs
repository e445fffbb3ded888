/*
 * Connection lifecycle events over a connection type T: CanConnect with cancel-style args, then
 * Connecting and Connected, and Disconnecting and Disconnected. Connected and Disconnected carry
 * ConnectionEventArgs; the others carry element args.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IConnectionEvents<T>
    {
        event EventHandler<CancelElementEventArgs<T>> CanConnect;
        event EventHandler<ElementEventArgs<T>> Connecting;
        event EventHandler<ConnectionEventArgs<T>> Connected;
        event EventHandler<ElementEventArgs<T>> Disconnecting;
        event EventHandler<ConnectionEventArgs<T>> Disconnected;
    }
}
