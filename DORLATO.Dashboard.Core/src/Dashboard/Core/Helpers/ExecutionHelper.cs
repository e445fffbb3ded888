/*
 * Runs a procedure or function, with or without one argument, and times it with a stopwatch. When
 * a run takes longer than two seconds, a debug line with the task name and the elapsed time is
 * written to the performance trace. Results pass straight through to the caller.
 */
using System;
using System.Diagnostics;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.Helpers
{
    public static class ExecutionHelper
    {
        private static readonly TimeSpan TraceThreshold = TimeSpan.FromSeconds(2);

        public static void ExecuteMetered(Procedure action, string taskName = null)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                action();
            }
            finally
            {
                stopwatch.Stop();
            }
            // This is reached only when the action returns normally. An exception leaves through
            // the finally block after the stopwatch stops, so slow runs that fail are never
            // traced.
            TraceInfos(action, taskName, stopwatch);
        }

        public static void ExecuteMetered<T>(Procedure<T> action, T parameter, string taskName = null)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                action(parameter);
            }
            finally
            {
                stopwatch.Stop();
            }
            TraceInfos(action, taskName, stopwatch);
        }

        public static TResult ExecuteMeteredFunc<TResult>(Function<TResult> action, string taskName = null)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            TResult result;
            try
            {
                result = action();
            }
            finally
            {
                stopwatch.Stop();
            }
            TraceInfos(action, taskName, stopwatch);
            return result;
        }

        public static TResult ExecuteMeteredFunc<T, TResult>(Function<T, TResult> action, T parameter, string taskName = null)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            TResult result;
            try
            {
                result = action(parameter);
            }
            finally
            {
                stopwatch.Stop();
            }
            TraceInfos(action, taskName, stopwatch);
            return result;
        }

        private static void TraceInfos(Delegate action, string taskName, Stopwatch stopwatch)
        {
            // The comparison is strict, so a run of exactly two seconds is not traced while a run
            // of 2.1 seconds is.
            if (stopwatch.Elapsed > TraceThreshold)
            {
                // When no name is given, it is read from TraceWriter.ThreadTaskName while a
                // TraceWriterTaskDecorator built from the delegate is in scope. The decorator is
                // disposed as soon as the name has been taken.
                if (taskName == null)
                {
                    using (new TraceWriterTaskDecorator(action))
                    {
                        taskName = TraceWriter.ThreadTaskName;
                    }
                }

                TraceWriter.WriteFormattedLine(
                    TraceWriterLevel.Debug,
                    DiagnosticSwitches.Performance,
                    "Task executed in {0}: {1}",
                    stopwatch.Elapsed,
                    taskName);
            }
        }
    }
}
