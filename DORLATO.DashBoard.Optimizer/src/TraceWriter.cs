/*
 * Sends one message line to the registered trace listeners.
 */
using System.Diagnostics;

namespace DORLATO.DashBoard.Optimizer
{
    internal static class TraceWriter
    {
        public static void WriteLine(string message)
        {
            Trace.WriteLine(message);
        }
    }
}
