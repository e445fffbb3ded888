/*
 * Loads external helpers and reports their unhandled exceptions by event.
 */
using System;
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IExternalHelpersLoaderService
    {
        void Initialize();

        event UnhandledExceptionEventHandler UnhandledException;
    }
}
