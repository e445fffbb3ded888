/*
 * Declares a helper with a settable task manager and one call that takes a delay, a group key, a
 * procedure, start, end and exception callbacks, and a long-running flag.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using Common;

    public interface IExecuteLatestHelper
    {
        ITaskManager TaskManager { get; set; }

        bool ExecuteLatest(TimeSpan delay, object groupId, Procedure procedure, Procedure onJobStart, Procedure onJobEnd, Function<Exception, bool> onJobException, bool isLongRunning);
    }
}
