/*
 * Declares starting and ending a single-instance run. AskClose and AskShow use CancelEventHandler,
 * so a handler can set Cancel, and RunningAnotherSession carries a string.
 */
using System;
using System.ComponentModel;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISingleInstanceService
    {
        event EventHandler<ElementEventArgs<string>> RunningAnotherSession;
        event CancelEventHandler AskClose;
        event CancelEventHandler AskShow;

        bool RunSingleInstance();
        void EndSingleInstance();
    }
}
