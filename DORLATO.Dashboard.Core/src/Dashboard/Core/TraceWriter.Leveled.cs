using System;
using System.Diagnostics;
using System.Globalization;
using DORLATO.Dashboard.Core.BusinessEntities;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core
{
    /// <summary>
    /// Trace writer of the newer generation: every line carries a level. A line is written when its
    /// switch (or DebugAll) is on and its level is not above the activated level.
    /// </summary>
    public static class TraceWriter
    {
        [ThreadStatic]
        private static string threadTaskName;

        static TraceWriter()
        {
            DebugLevel = TraceWriterLevel.Debug;
            MaskSensitiveData = true;
        }

        /// <summary>
        /// The most verbose level written.
        /// </summary>
        public static TraceWriterLevel DebugLevel { get; private set; }

        public static bool VisualTraceEnabled { get; private set; }

        /// <summary>
        /// When true (the default), Mask hides passwords and PIN codes in traces.
        /// </summary>
        public static bool MaskSensitiveData { get; set; }

        /// <summary>
        /// Name of the task the current thread runs, set by a TraceWriterTaskDecorator.
        /// </summary>
        public static string ThreadTaskName
        {
            get { return threadTaskName; }
            internal set { threadTaskName = value; }
        }

        public static bool IsEnabled(TraceWriterLevel level, BooleanSwitch s)
        {
            return level <= DebugLevel && (DiagnosticSwitches.DebugAll.Enabled || s == null || s.Enabled);
        }

        public static void WriteLine(TraceWriterLevel level, BooleanSwitch s, string message)
        {
            if (!IsEnabled(level, s))
            {
                return;
            }

            // "[switch] time: " starts the line as in the older writer, which the trace viewer parses
            // into category, time and text; the level leads the text.
            var line = string.Format(CultureInfo.InvariantCulture, "[{0}] {1}: {2}: {3}", s != null ? s.DisplayName : string.Empty, DateTime.Now.TimeOfDay, level, message);
            try
            {
                Trace.WriteLine(line);
            }
            catch (Exception)
            {
                // Tracing must never throw back into the caller.
            }
        }

        /// <summary>
        /// With withStackTrace, the caller's stack follows the message (to find who did it).
        /// </summary>
        public static void WriteLine(TraceWriterLevel level, BooleanSwitch s, string message, bool withStackTrace)
        {
            WriteLine(level, s, withStackTrace ? message + Environment.NewLine + Environment.StackTrace : message);
        }

        /// <summary>
        /// A line with a System.Diagnostics level and no switch; TraceLevel.Off writes nothing.
        /// </summary>
        public static void WriteLine(TraceLevel level, string message)
        {
            switch (level)
            {
                case TraceLevel.Error:
                    WriteLine(TraceWriterLevel.Error, null, message);
                    break;
                case TraceLevel.Warning:
                    WriteLine(TraceWriterLevel.Warning, null, message);
                    break;
                case TraceLevel.Info:
                    WriteLine(TraceWriterLevel.Information, null, message);
                    break;
                case TraceLevel.Verbose:
                    WriteLine(TraceWriterLevel.Verbose, null, message);
                    break;
            }
        }

        /// <summary>
        /// The older calls without a level go to the older writer.
        /// </summary>
        public static void WriteLine(BooleanSwitch s, string message)
        {
            DORLATO.DashBoard.Core.TraceWriter.WriteLine(s, message);
        }

        public static void WriteException(BooleanSwitch s, Exception e)
        {
            DORLATO.DashBoard.Core.TraceWriter.WriteException(s, e);
        }

        /// <summary>
        /// A format that does not fit its arguments is written as it stands, followed by them.
        /// </summary>
        public static void WriteFormattedLine(TraceWriterLevel level, BooleanSwitch s, string format, params object[] args)
        {
            if (!IsEnabled(level, s))
            {
                return;
            }

            string message;
            try
            {
                message = string.Format(CultureInfo.InvariantCulture, format, args);
            }
            catch (FormatException)
            {
                message = format + " " + string.Join(", ", args);
            }

            WriteLine(level, s, message);
        }

        /// <summary>
        /// The message goes to the caller's switch, the full exception to the Exceptions switch.
        /// </summary>
        public static void WriteException(TraceWriterLevel level, BooleanSwitch s, Exception e)
        {
            if (s != DiagnosticSwitches.Exceptions)
            {
                WriteLine(level, s, "Exception: " + e.Message);
            }

            WriteLine(level, DiagnosticSwitches.Exceptions, e.ToString());
        }

        public static string Mask(string value)
        {
            return MaskSensitiveData && value != null ? new string('*', value.Length) : value;
        }

        /// <summary>
        /// Writes every switch's lines up to the given level.
        /// </summary>
        public static void ActivateDebugLevel(TraceWriterLevel level)
        {
            DebugLevel = level;
            DiagnosticSwitches.DebugAll.Enabled = true;
        }

        public static void ActivateFileDebugOnly(TraceWriterLevel level)
        {
            ActivateDebugLevel(level);
        }

        /// <summary>
        /// Also shows the traces in windows (WinDebug).
        /// </summary>
        public static void ActivateVisualDebug(TraceWriterLevel level)
        {
            ActivateDebugLevel(level);
            DiagnosticSwitches.WinDebug.Enabled = true;
            VisualTraceEnabled = true;
        }

        /// <summary>
        /// Turns tracing off again, the trace window included; lines whose own switch is on are
        /// still written.
        /// </summary>
        public static void DeactivateDebug()
        {
            DiagnosticSwitches.WinDebug.Enabled = false;
            DiagnosticSwitches.DebugAll.Enabled = false;
            VisualTraceEnabled = false;
        }

        public static void Flush()
        {
            Trace.Flush();
        }
    }

    /// <summary>
    /// Names the current thread's task after a delegate's method for the time of a using block.
    /// </summary>
    public sealed class TraceWriterTaskDecorator : IDisposable
    {
        private readonly string previousName;

        public TraceWriterTaskDecorator(Delegate task)
        {
            previousName = TraceWriter.ThreadTaskName;
            TraceWriter.ThreadTaskName = task == null ? null : task.Method.DeclaringType != null ? task.Method.DeclaringType.Name + "." + task.Method.Name : task.Method.Name;
        }

        public void Dispose()
        {
            TraceWriter.ThreadTaskName = previousName;
        }
    }
}
