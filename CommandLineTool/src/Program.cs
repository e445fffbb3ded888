/*
 * Routes a single argument to one of two handlers and maps the outcome to an exit code: 0 after a
 * handler runs, 1 for a wrong argument count, 2 for an unmatched argument, -1 on an exception.
 * Defining TRACE keeps the Trace calls compiled in.
 */
#define TRACE

using System;
using System.Diagnostics;

namespace CommandLineTool
{
    internal sealed partial class CommandRunner
    {
        private static int Main(string[] args)
        {
            // Without this listener, Trace output would not reach the console.
            var listener = new ConsoleTraceListener();
            Trace.Listeners.Add(listener);
            string moduleName;
            int exitCode;
            // Zero or several arguments both exit with 1 before the try block.
            if (args.Length != 1)
            {
                moduleName = System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
                System.Diagnostics.Trace.WriteLine(j.bg(-1141245383) + moduleName + j.bg(-1141245493));
                return 1;
            }
            try
            {
                var command = args[0];
                if (command != null)
                {
                    if (command == j.bg(-1141245485))
                    {
                        au();
                        return 0;
                    }
                    if (command == j.bg(-1141245470))
                    {
                        av();
                        return 0;
                    }
                }
                // A null or unrecognized argument exits with 2.
                return 2;
            }
            catch (Exception ex)
            {
                // Exceptions from either handler are logged, not rethrown.
                System.Diagnostics.Trace.WriteLine(ex);
                exitCode = -1;
            }
            return exitCode;
        }
    }
}
