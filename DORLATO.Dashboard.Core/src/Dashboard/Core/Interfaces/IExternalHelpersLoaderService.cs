/*
 * Exposes a read-only loading flag and an unhandled-exception event to subscribers.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    public interface IExternalHelpersLoaderService
    {
        bool IsLoading { get;  }

        event UnhandledExceptionEventHandler UnhandledException;
    }
}
