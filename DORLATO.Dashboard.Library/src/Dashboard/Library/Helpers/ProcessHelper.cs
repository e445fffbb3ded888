using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Interfaces;
using Microsoft.Win32;
using Factory = DORLATO.DashBoard.Core.Factory;
using ProcessInfo = DORLATO.Dashboard.Core.BusinessEntities.ProcessInfo;

namespace DORLATO.Dashboard.Library.Helpers
{
    /// <summary>
    /// Processes and start-up of the current user. What needs administrator rights (services,
    /// elevated processes, USB autorun, installation marks, Windows Update) is asked of the admin
    /// helper (the admin service, or this process when it runs as administrator); reading the
    /// registry and the files is done here.
    /// </summary>
    public sealed class ProcessHelper : IProcessHelper
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string AppPathsKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths";

        private IAdminProcessHelper adminHelper;

        /// <summary>
        /// The helper the administrator operations go to; by default the one of the admin helpers
        /// factory.
        /// </summary>
        public IAdminProcessHelper AdminHelper
        {
            get { return adminHelper ?? (adminHelper = Factory.Instance.AdminHelpers.CreateAdminProcessHelper()); }
            set { adminHelper = value; }
        }

        #region User

        /// <summary>
        /// Starts the program with Windows for the current user; a null or empty path removes it.
        /// </summary>
        public void SetAutoRun(string name, string path)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RunKey))
            {
                if (string.IsNullOrEmpty(path))
                {
                    key.DeleteValue(name, false);
                }
                else
                {
                    key.SetValue(name, "\"" + path.Trim('"') + "\"");
                }
            }
        }

        public bool IsAutoRun(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunKey))
            {
                return key != null && key.GetValue(name) != null;
            }
        }

        /// <summary>
        /// Until disposed, a 32-bit process on 64-bit Windows sees the real system folders.
        /// Nothing is done elsewhere.
        /// </summary>
        public IDisposable CreateDisableFsRedirectionContext()
        {
            return new FsRedirectionContext();
        }

        public void KillCurrentProcess()
        {
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// The path of an application: the value appName of the key directory (local machine, then
        /// current user), or else the App Paths entry of appName. A registered command line
        /// ("path" arguments) is split: its arguments come before the given ones. Null when not
        /// found.
        /// </summary>
        public string ReadSoftwarePath(string directory, string appName, ref string args)
        {
            string value = null;
            if (!string.IsNullOrEmpty(directory))
            {
                value = ReadString(Registry.LocalMachine, directory, appName) ?? ReadString(Registry.CurrentUser, directory, appName);
            }

            if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(appName))
            {
                value = ReadString(Registry.LocalMachine, AppPathsKey + "\\" + appName, string.Empty) ?? ReadString(Registry.CurrentUser, AppPathsKey + "\\" + appName, string.Empty);
            }

            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            string path;
            string registeredArgs;
            SplitCommandLine(Environment.ExpandEnvironmentVariables(value), out path, out registeredArgs);
            if (!string.IsNullOrEmpty(registeredArgs))
            {
                args = string.IsNullOrEmpty(args) ? registeredArgs : registeredArgs + " " + args;
            }

            return path;
        }

        /// <summary>
        /// The file version of a module (a path, or a file of the application folder); null when
        /// the file is missing or has no version.
        /// </summary>
        public Version ReadModuleVersion(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            string path = Path.IsPathRooted(name) ? name : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            if (!File.Exists(path))
            {
                return null;
            }

            FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
            return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
        }

        /// <summary>
        /// When the application was installed: the creation time of its program file.
        /// </summary>
        public DateTime? ReadInstallDateTime()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry == null || string.IsNullOrEmpty(entry.Location) || !File.Exists(entry.Location))
            {
                return null;
            }

            return File.GetCreationTime(entry.Location);
        }

        #endregion

        #region Administrator

        public int StartAdminProcess(string path, string args)
        {
            return AdminHelper.StartAdminProcess(path, args);
        }

        public ProcessInfo GetProcessInfo(int processId)
        {
            return AdminHelper.GetProcessInfo(processId);
        }

        public void RemoveProcessInfo(int processId)
        {
            AdminHelper.RemoveProcessInfo(processId);
        }

        public bool RunService(string name)
        {
            return AdminHelper.RunService(name);
        }

        public bool MakeServiceStartAutomatic(string serviceName)
        {
            return AdminHelper.MakeServiceStartAutomatic(serviceName);
        }

        public void RegisterForUsbAutoRun(string path)
        {
            AdminHelper.RegisterForUsbAutoRun(path);
        }

        public void MarkFinishInstall(FinishInstallReason reason)
        {
            AdminHelper.MarkFinishInstall(reason);
        }

        public void RemoveFinishInstall(FinishInstallReason reason)
        {
            AdminHelper.RemoveFinishInstall(reason);
        }

        public FinishInstallReason IsFinishInstallPending(FinishInstallReason reason)
        {
            return AdminHelper.IsFinishInstallPending(reason);
        }

        public FinishInstallReason ShouldFinishInstall(FinishInstallReason reason)
        {
            return AdminHelper.ShouldFinishInstall(reason);
        }

        public void DeactivateWindowsUpdateForDrivers()
        {
            AdminHelper.DeactivateWindowsUpdateForDrivers();
        }

        public void RollbackWindowsUpdateForDrivers()
        {
            AdminHelper.RollbackWindowsUpdateForDrivers();
        }

        public void PreventKill(int processId)
        {
            AdminHelper.PreventKill(processId);
        }

        #endregion

        /// <summary>
        /// Splits "path" args, or path args when the path has no quotes and no spaces.
        /// </summary>
        internal static void SplitCommandLine(string commandLine, out string path, out string args)
        {
            string text = commandLine.Trim();
            if (text.StartsWith("\"", StringComparison.Ordinal))
            {
                int end = text.IndexOf('"', 1);
                if (end > 0)
                {
                    path = text.Substring(1, end - 1);
                    args = text.Substring(end + 1).Trim();
                    return;
                }
            }

            if (File.Exists(text))
            {
                path = text;
                args = string.Empty;
                return;
            }

            int space = text.IndexOf(' ');
            path = space < 0 ? text : text.Substring(0, space);
            args = space < 0 ? string.Empty : text.Substring(space + 1).Trim();
        }

        private static string ReadString(RegistryKey root, string keyName, string valueName)
        {
            using (RegistryKey key = root.OpenSubKey(keyName))
            {
                return key == null ? null : key.GetValue(valueName) as string;
            }
        }

        private sealed class FsRedirectionContext : IDisposable
        {
            private IntPtr oldValue;
            private bool disabled;

            public FsRedirectionContext()
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT && IntPtr.Size == 4 && Environment.Is64BitOperatingSystem)
                {
                    disabled = Wow64DisableWow64FsRedirection(out oldValue);
                }
            }

            public void Dispose()
            {
                if (disabled)
                {
                    Wow64RevertWow64FsRedirection(oldValue);
                    disabled = false;
                }
            }

            [DllImport("kernel32.dll", SetLastError = true)]
            private static extern bool Wow64DisableWow64FsRedirection(out IntPtr oldValue);

            [DllImport("kernel32.dll", SetLastError = true)]
            private static extern bool Wow64RevertWow64FsRedirection(IntPtr oldValue);
        }
    }
}
