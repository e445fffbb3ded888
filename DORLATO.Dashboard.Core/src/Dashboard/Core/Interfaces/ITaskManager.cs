using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using System;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Schedules background work, one-time work and work delayed by group, and moves calls to the
    /// UI thread.
    /// </summary>
    public interface ITaskManager
    {
        IThreadsHelper ThreadsHelper { get; }

        /// <summary>
        /// Executes a procedure in background without checking if the beginning method already exists or not.
        /// </summary>
        bool ExecuteBackground(Procedure method);
        /// <summary>
        /// A second call with the same onceToken is not started while the first one is still in
        /// use.
        /// </summary>
        bool ExecuteBackground(object onceToken, Procedure method);
        bool ExecuteBackground(MethodExecutionContext context);

        /// <summary>
        /// Executes a procedure in the manager by giving some utility delegates.
        /// </summary>
        /// <param name="delay">The duration to wait until the procedure is finally executed.</param>
        /// <param name="groupId">The group element reference to distinguish method calls.</param>
        /// <param name="method">The task to execute.</param>
        /// <param name="onJobStart">The procedure to execute when the task is starting.</param>
        /// <param name="onJobEnd">The procedure to execute when the task is finished.</param>
        /// <param name="onJobException">The procedure to execute if there is an exception raised during the task execution.</param>
        /// <param name="isLongRunning">Indicates if the task executes quick or long jobs.</param>
        /// <returns>True if the task scheduling is made correctly. False if something goes wrong.</returns>
        bool ExecuteLatest(
            TimeSpan delay,
            object groupId,
            Procedure method,
            Procedure onJobStart = null,
            Procedure onJobEnd = null,
            Function<Exception, bool> onJobException = null,
            bool isLongRunning = false
            );
        /// <summary>
        /// Executes a procedure in the manager by giving some utility delegates.
        /// The task executes only one time.
        /// </summary>
        /// <param name="method">The task to execute.</param>
        /// <returns>True if the task scheduling is made correctly. False if something goes wrong.</returns>
        bool ExecuteOnce(object onceToken, Procedure method);
        bool Execute(MethodExecutionContext context);

        /// <summary>
        /// Tells whether the caller is on the UI thread, so that InvokeInUI can be skipped.
        /// </summary>
        bool IsInUI();
        void InvokeInUI(Procedure procedure);
        TResult InvokeInUI<TResult>(Function<TResult> function);
        /// <summary>
        /// Queues the procedure on the UI thread without waiting for it.
        /// </summary>
        void InvokeInBackgroundUI(Procedure procedure);
    }
}
