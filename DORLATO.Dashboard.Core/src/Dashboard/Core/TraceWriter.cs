using System;
using System.Diagnostics;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.DashBoard.Core
{
    public static class TraceWriter
    {
        /// <summary>
        /// If Factory.Instance.Helpers is null when this type is first used, or gives no
        /// asynchronous helper, TraceHelper stays null and every line is written synchronously.
        /// </summary>
        static TraceWriter()
        {
            if (Factory.Instance.Helpers != null)
            {
                TraceHelper = Factory.Instance.Helpers.CreateAsynchronousHelper<string>();
                if (TraceHelper != null)
                    TraceHelper.Action = WriteLine;
            }
        }
       
        static IQueueHandlerHelper<string> TraceHelper { get; set; }

        /// <summary>
        /// Tracing must never throw back into the caller, so listener failures are swallowed.
        /// </summary>
        private static void WriteLine(string message)
        {
            try
            {
                Trace.WriteLine(message);
            }
            catch (Exception)
            {
            }        
        }

        /// <summary>
        /// Writes a line of trace.
        /// </summary>
        /// <param name="s">The diagnostic switch.</param>
        /// <param name="message">The message.</param>
        public static void WriteLine(BooleanSwitch s, string message)
        {
            // DebugAll forces output for every switch, whatever that switch's own setting.
            if (DiagnosticSwitches.DebugAll.Enabled || s.Enabled)
            {
                // The time is taken at enqueue, so queued lines keep the moment they were
                // produced, e.g. "[Sim] 14:02:11.5: text".
                var traceMessage = string.Format("[{0}] {1}: {2}", s.DisplayName, DateTime.Now.TimeOfDay, message);
                if (TraceHelper != null)
                    TraceHelper.Enqueue(traceMessage);
                else
                    WriteLine(traceMessage);
            }
        }

        /// <summary>
        /// Writes an exception trace.
        /// </summary>
        /// <param name="s">The diagnostic switch.</param>
        /// <param name="e">The exception to log.</param>
        public static void WriteException(BooleanSwitch s, Exception e)
        {
            // Avoids writing the short message twice when the caller already uses the Exceptions
            // switch; the full ToString always goes to Exceptions.
            if (s.DisplayName != DiagnosticSwitches.Exceptions.DisplayName)
            {
                WriteLine(s, "Exception: " + e.Message);
            }

            WriteLine(DiagnosticSwitches.Exceptions, e.ToString());
        }

        /// <summary>
        /// Turns on DebugAll only, leaving WinDebug as it is.
        /// </summary>
        public static void ActivateFileDebugOnly()
        {
            DiagnosticSwitches.DebugAll.Enabled = true;
        }

        public static void ActivateDebug()
        {
            DiagnosticSwitches.WinDebug.Enabled = true;
            DiagnosticSwitches.DebugAll.Enabled = true;
        }

        public static void DeactivateDebug()
        {
            DiagnosticSwitches.WinDebug.Enabled = false;
            DiagnosticSwitches.DebugAll.Enabled = false;
        }
    }
}
