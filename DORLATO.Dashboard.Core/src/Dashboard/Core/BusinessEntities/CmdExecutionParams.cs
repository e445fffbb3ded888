/*
 * Holds the settings for running one command: the text and suffix to send, how long to wait and
 * how often to retry on timeout, the regex an answer must match, and how errors and results are
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DORLATO.Dashboard.Core.Properties;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class CmdExecutionParams
    {
        public String Command { get; set; }

        public String CmdSuffix { get; set; }

        public TimeSpan Timeout { get; set; }

        public String Pattern { get; set; }

        public RegexOptions PatternOptions { get; set; }

        public Boolean AcceptAnyLine { get; set; }

        public String SpecificErrorMessage { get; set; }

        public String CommandTraceMessage { get; set; }

        public UInt32 TimeoutRetry { get; set; }

        public ResultType Result { get; set; }

        public Boolean SwallowErrors { get; set; }

        public String FallbackAnswer { get; set; }

        public Boolean SignalError { get; set; }

        public Boolean ChangesIdleState { get; set; }

        public IList<AsyncSimAnswer> DisabledAsyncAnswers { get; private set; }

        public enum ResultType
        {
            None,
            Single,
            Multiple
        }

        /// <summary>
        /// Only these defaults are set, and every other member starts at its language default:
        /// TimeoutRetry is 0, AcceptAnyLine and SwallowErrors are false, and the strings are null.
        /// </summary>
        public CmdExecutionParams()
        {
            Result = ResultType.Single;
            Timeout = Settings.Default.SimCommandTimeout;
            DisabledAsyncAnswers = new List<AsyncSimAnswer>();
            SignalError = true;
            ChangesIdleState = true;
            PatternOptions = RegexOptions.IgnoreCase;
        }
    }
}
