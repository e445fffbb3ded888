/*
 * Declares how commands reach a device over a port. AcquirePort binds a port name and a
 * CompositeDevice and returns an ActionStatus, and FreePort releases the port. The Execute methods
 * send a command and return the replies, a regex Match, an ATCommandAnswer or a success flag.
 * RunLockedCommandsSet runs a procedure or function under a lock, with an optional timeout.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISimCommandsExecutor
    {
        IList<string> ExecuteCommandMultiReplies(CmdExecutionParams ep);
        bool ExecuteQuickCommand(string command, string specificErrorMessage);
        ATCommandAnswer ExecuteOptionalCommand(string command, string pattern, string fallbackAnswer);
        /// <summary>
        /// timeoutRetry is a uint, so it cannot be negative.
        /// </summary>
        Match ExecuteRegexCommand(string command, string pattern, string specificErrorMessage, uint timeoutRetry);
        string ExecuteSilentCommand(string command);
        string ExecuteSimpleCommand(string cmd);
        ATCommandAnswer ExecuteSimpleCommand(CmdExecutionParams ep);
        bool ExecuteSimpleCommand(string command, string specificErrorMessage, string traceMessage = null);
        bool HandleError(Exception e);
        void RunLockedCommandsSet(Procedure procedure);
        void RunLockedCommandsSet(TimeSpan timeout, Procedure procedure);
        /// <summary>
        /// The generic overloads hand back the function's result from inside the locked set.
        /// </summary>
        TResult RunLockedCommandsSet<TResult>(Function<TResult> function);
        TResult RunLockedCommandsSet<TResult>(TimeSpan timeout, Function<TResult> function);
        void HandlePendingContent();
        string ReadTo(string value);
        void HandleAsynchronousAnswersOnly(string content);

        ActionStatus AcquirePort(string portName, CompositeDevice device);
        void FreePort();
        void SignalPortClosed();
    }
}
