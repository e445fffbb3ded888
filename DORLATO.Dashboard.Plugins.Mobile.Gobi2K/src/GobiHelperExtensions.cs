using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;

namespace DORLATO.Dashboard.Core.Extensions
{
    /// <summary>
    /// Runs a Gobi API call for a helper and traces what it gave.
    /// </summary>
    internal static class GobiHelperExtensions
    {
        /// <summary>
        /// Registers a callback; true when the API took it.
        /// </summary>
        public static bool RecordLogActionResult<T>(this IATHelper helper, Func<T, uint> action, T argument, string name)
        {
            uint result = action(argument);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "{0}: {1}", name, result);
            return result == 0;
        }

        /// <summary>
        /// Registers a callback that takes report thresholds: it is called on every change.
        /// </summary>
        public static bool RecordLogActionResult<T>(this IATHelper helper, Func<T, byte, sbyte[], uint> action, T argument, string name)
        {
            return helper.RecordLogActionResult<T>(value => action(value, 0, new sbyte[0]), argument, name);
        }

        public static T RecordLogResultFunction<T>(this IATHelper helper, Func<T> function)
        {
            T result = function();
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "{0}: {1}", function.Method.Name, result);
            return result;
        }
    }
}
