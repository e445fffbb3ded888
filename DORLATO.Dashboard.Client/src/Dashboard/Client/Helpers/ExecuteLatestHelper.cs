using System;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// Runs only the latest of the calls made for one group within the delay, through the task
    /// manager's own latest-only scheduling.
    /// </summary>
    internal class ExecuteLatestHelper : IExecuteLatestHelper
    {
        public ITaskManager TaskManager { get; set; }

        public bool ExecuteLatest(TimeSpan delay, object groupId, Procedure procedure, Procedure onJobStart, Procedure onJobEnd, Function<Exception, bool> onJobException, bool isLongRunning)
        {
            return TaskManager.ExecuteLatest(delay, groupId, procedure, onJobStart, onJobEnd, onJobException, isLongRunning);
        }
    }
}
