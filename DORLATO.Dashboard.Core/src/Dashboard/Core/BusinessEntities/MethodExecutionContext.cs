/*
 * Holds the settings for running a Procedure: whether it runs in background or long-running, a
 * once token, a start delay and a timeout. It carries no logic of its own.
 */
using System;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class MethodExecutionContext
    {
        #region Public Properties

        public Procedure Action { get; set; }

        public bool IsBackground { get; set; }

        public bool IsLongRunning { get; set; }

        public object OnceToken { get; set; }

        public TimeSpan StartDelay { get; set; }

        public TimeSpan ExecutionTimeout { get; set; }

        #endregion
    }
}
