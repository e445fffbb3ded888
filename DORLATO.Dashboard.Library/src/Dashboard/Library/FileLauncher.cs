using System;
using System.Collections.Generic;
using System.ComponentModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Opens files, programs and web addresses for the services bar and the windows.
    /// - A web address (http, https, ftp, or starting with "www.") is first shown to the
    ///   LaunchingUrl listeners, which may rewrite it (the URL decorator does); then, when the
    ///   mobile connection is not up, ConnectionNeeded is raised and a listener may cancel.
    /// - The same target launched again within the launch timeout is ignored (double clicks).
    /// - A services bar command opens the application found in the registry when it names one,
    ///   otherwise its command line.
    /// </summary>
    internal sealed class FileLauncher : IFileLauncher
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, DateTime> lastLaunches = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private TimeSpan launchTimeout;
        private IDongleService fileManager;
        private IProcessLauncherHelper processLauncherHelper;

        public event CancelEventHandler ConnectionNeeded;

        public event EventHandler<ElementEventArgs<string>> LaunchingUrl;

        public void SetLaunchTimeout(TimeSpan value)
        {
            launchTimeout = value;
        }

        /// <summary>
        /// The dongle service tells whether the mobile connection is up.
        /// </summary>
        public void SetFileManager(IDongleService value)
        {
            fileManager = value;
        }

        public void SetProcessLauncherHelper(IProcessLauncherHelper value)
        {
            processLauncherHelper = value;
        }

        public void Launch(NavigateOrLaunchCommandParameter args)
        {
            if (args == null)
            {
                return;
            }

            if (!string.IsNullOrEmpty(args.RegistryAppName) && processLauncherHelper != null && processLauncherHelper.ProcessHelper != null)
            {
                string arguments = args.RegistryAppArgs;
                string path = processLauncherHelper.ProcessHelper.ReadSoftwarePath(args.RegistryAppPath, args.RegistryAppName, ref arguments);
                if (!string.IsNullOrEmpty(path))
                {
                    Start(path, arguments);
                    return;
                }
            }

            if (!string.IsNullOrEmpty(args.CommandLine))
            {
                LaunchCommandLine(args.CommandLine);
            }
        }

        /// <summary>
        /// A command line: a web address, or a program followed by its arguments.
        /// </summary>
        public void LaunchCommandLine(string commandLine)
        {
            if (string.IsNullOrEmpty(commandLine))
            {
                return;
            }

            string trimmed = commandLine.Trim();
            if (IsUrl(trimmed))
            {
                Launch(trimmed);
                return;
            }

            ICommandLineHelper parser = Factory.Instance.Helpers.CreateCommandLineHelper();
            Pair<string, string> parts = parser.Parse(trimmed);
            Start(parts.First, parts.Second);
        }

        public void Launch(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            string target = path.Trim();
            if (IsUrl(target))
            {
                var args = new ElementEventArgs<string>(target);
                EventHandler<ElementEventArgs<string>> launching = LaunchingUrl;
                if (launching != null)
                {
                    launching(this, args);
                }

                target = args.Element;
                if (!IsMobileConnected())
                {
                    var cancel = new CancelEventArgs();
                    CancelEventHandler connectionNeeded = ConnectionNeeded;
                    if (connectionNeeded != null)
                    {
                        connectionNeeded(this, cancel);
                    }

                    if (cancel.Cancel)
                    {
                        return;
                    }
                }
            }

            Start(target, null);
        }

        /// <summary>
        /// True for http, https and ftp addresses and for addresses starting with "www.".
        /// </summary>
        internal static bool IsUrl(string target)
        {
            if (target.StartsWith("www.", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            Uri uri;
            return Uri.TryCreate(target, UriKind.Absolute, out uri) &&
                   (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeFtp);
        }

        private bool IsMobileConnected()
        {
            return fileManager == null || fileManager.GetConnectionState() == ConnectionState.Connected;
        }

        private void Start(string fileName, string arguments)
        {
            string key = fileName + " " + arguments;
            DateTime now = DateTime.UtcNow;
            lock (syncRoot)
            {
                DateTime last;
                if (lastLaunches.TryGetValue(key, out last) && now - last < launchTimeout)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch01, "Launch of {0} ignored: it was launched {1} ago.", fileName, now - last);
                    return;
                }

                lastLaunches[key] = now;
            }

            processLauncherHelper.Start(new LaunchFile { FileName = fileName, Arguments = arguments });
        }
    }
}
