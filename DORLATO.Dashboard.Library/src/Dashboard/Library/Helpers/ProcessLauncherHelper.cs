using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// Starts programs, documents and web addresses (through the shell), and restarts the
    /// application.
    /// - Start asks Windows for elevation (the UAC prompt) when the file runs as administrator.
    /// - StartAndBypassUac has the admin helper start such a file, without a prompt; other files
    ///   start as with Start.
    /// - A file that waits for its exit makes the call return once it has ended, with its exit
    ///   code.
    /// - QuickRestart starts the given file (by default the application again, with the same
    ///   arguments) and, once it has started, raises KillingCurrentProcess, then ends the current
    ///   process; it throws when nothing was started.
    /// - Start answers null when the process could not be started.
    /// </summary>
    public sealed class ProcessLauncherHelper : IProcessLauncherHelper
    {
        private static readonly TimeSpan ExitPollInterval = TimeSpan.FromMilliseconds(200);

        public ProcessLauncherHelper()
        {
        }

        public ProcessLauncherHelper(IProcessHelper processHelper)
        {
            ProcessHelper = processHelper;
        }

        /// <summary>
        /// The program of the application.
        /// </summary>
        public Assembly MainAssembly
        {
            get { return Assembly.GetEntryAssembly(); }
        }

        public IProcessHelper ProcessHelper { get; set; }

        public event EventHandler KillingCurrentProcess;

        public ProcessInfo Start(LaunchFile launchArgs)
        {
            var startInfo = new ProcessStartInfo(launchArgs.ExpandedFileName ?? launchArgs.FileName)
                                {
                                    Arguments = launchArgs.Arguments ?? string.Empty,
                                    UseShellExecute = true,
                                    WindowStyle = launchArgs.IsHidden ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal
                                };
            if (launchArgs.RunAsAdmin)
            {
                startInfo.Verb = "runas";
            }

            Process started;
            try
            {
                started = Process.Start(startInfo);
            }
            catch (Win32Exception)
            {
                // The file is missing or the elevation was refused: no process was started.
                return null;
            }

            using (Process process = started)
            {
                if (process == null)
                {
                    // The shell handed the file to a program already running (a browser...).
                    return new ProcessInfo();
                }

                if (launchArgs.WaitForExit)
                {
                    process.WaitForExit();
                }

                return new ProcessInfo(process);
            }
        }

        public ProcessInfo StartAndBypassUac(LaunchFile launchArgs)
        {
            if (!launchArgs.RunAsAdmin || ProcessHelper == null)
            {
                return Start(launchArgs);
            }

            int processId = ProcessHelper.StartAdminProcess(launchArgs.ExpandedFileName ?? launchArgs.FileName, launchArgs.Arguments);
            ProcessInfo info = ProcessHelper.GetProcessInfo(processId);
            while (launchArgs.WaitForExit && info != null && !info.ExitCode.HasValue)
            {
                Thread.Sleep(ExitPollInterval);
                info = ProcessHelper.GetProcessInfo(processId);
            }

            if (launchArgs.WaitForExit)
            {
                ProcessHelper.RemoveProcessInfo(processId);
            }

            return info;
        }

        public void QuickRestart()
        {
            QuickRestart(CreateRestartFile());
        }

        public void QuickRestart(LaunchFile launchArgs)
        {
            if (Start(launchArgs) == null)
            {
                // Nothing replaces this process: its callers report the failure.
                throw new InvalidOperationException("The application could not be restarted.");
            }

            KillCurrentProcess();
        }

        public void QuickRestartAndBypassUac(LaunchFile launchArgs)
        {
            StartAndBypassUac(launchArgs);
            KillCurrentProcess();
        }

        /// <summary>
        /// The application with the arguments it was started with.
        /// </summary>
        internal LaunchFile CreateRestartFile()
        {
            string[] commandLine = Environment.GetCommandLineArgs();
            var arguments = new StringBuilder();
            for (int index = 1; index < commandLine.Length; index++)
            {
                if (arguments.Length > 0)
                {
                    arguments.Append(' ');
                }

                string argument = commandLine[index];
                arguments.Append(argument.IndexOf(' ') >= 0 ? "\"" + argument + "\"" : argument);
            }

            Assembly main = MainAssembly;
            return new LaunchFile
                       {
                           FileName = main != null ? main.Location : commandLine[0],
                           Arguments = arguments.ToString()
                       };
        }

        private void KillCurrentProcess()
        {
            EventHandler handler = KillingCurrentProcess;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            if (ProcessHelper != null)
            {
                ProcessHelper.KillCurrentProcess();
            }
            else
            {
                Process.GetCurrentProcess().Kill();
            }
        }
    }
}
