/*
 * Runs the application as a single instance, with cancelable events asking to close or show it and
 * an event carrying a string for another running session.
 */
using System;
using System.ComponentModel;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface ISingleInstanceService
    {
        event EventHandler<ElementEventArgs<string>> RunningAnotherSession;

        event CancelEventHandler AskClose;

        event System.ComponentModel.CancelEventHandler AskShow;

        bool RunSingleInstance();

        void EndSingleInstance();
    }
}
