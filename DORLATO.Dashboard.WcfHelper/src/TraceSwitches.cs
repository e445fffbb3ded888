/*
 * Holds the shared switch that gates this library's debug tracing.
 */
using System.Diagnostics;

namespace DORLATO
{
    internal static class TraceSwitches
    {
        public static readonly BooleanSwitch DebugSwitch = new BooleanSwitch("Main", string.Empty);
    }
}
