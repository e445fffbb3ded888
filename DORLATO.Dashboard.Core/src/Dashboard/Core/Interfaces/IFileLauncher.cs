/*
 * Declares launches from a command parameter, a raw command line or a path, alongside a cancelable
 * event and an event carrying a URL string.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using System.ComponentModel;
    using BusinessEntities.ServicesBar;
    using EventArguments;
    using DORLATO.DashBoard.Core.EventArguments;

    public interface IFileLauncher
    {
        /// <summary>
        /// A CancelEventHandler lets each subscriber set Cancel on the shared event arguments.
        /// </summary>
        event CancelEventHandler ConnectionNeeded;
        event EventHandler<ElementEventArgs<string>> LaunchingUrl;

        void Launch(NavigateOrLaunchCommandParameter args);

        void LaunchCommandLine(string commandLine);

        void Launch(string path);
    }
}
