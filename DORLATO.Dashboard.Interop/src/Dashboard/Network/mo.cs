namespace DORLATO.Dashboard.Interop
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;

    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Common;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Interop.Properties;

    using DevicesSettings = DORLATO.Dashboard.Interop.Properties.DevicesSettings;
    using Factory = DORLATO.DashBoard.Core.Factory;

    /// <summary>
    /// Class which provides the default RAS entry parameters for the modem connection.
    /// </summary>
    internal sealed class RasEntryParametersProvider : RasConnectionService
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RasEntryParametersProvider"/> class.
        /// </summary>
        public RasEntryParametersProvider()
        {
        }

        /// <summary>
        /// Returns the appropriated RAS entry data structure for the modem.
        /// </summary>
        /// <returns>Data structure members organized appropriately.</returns>
        protected override RasEntryParams CreateDefaultRasParams()
        {
            // dwSize must equal the managed struct's marshalled size, because the RAS API uses it
            // to tell which layout of the entry structure it was given.
            var entryParams = new RasEntryParams
                           {
                               dwSize = Marshal.SizeOf(typeof(RasEntryParams)),
                               szDeviceType = DevicesSettings.Default.RasModemType,
                               dwType = RasEntryType.Phone,
                               dwEncryptionType = RasSecurityMode.Optional,
                               dwfNetProtocols = RasIpMode.Ip,
                               dwIdleDisconnectSeconds = -1,
                               dwFramingProtocol = RasMediaFlag.Ppp,
                               dwfOptions = RasEntryOptions.RemoteDefaultGateway | RasEntryOptions.SwCompression | RasEntryOptions.SecureLocalFiles | RasEntryOptions.RequirePAP | RasEntryOptions.Custom,
                               dwfOptions2 = RasDialFlags.SecureFileAndPrint | RasDialFlags.DontNegotiateMultilink | RasDialFlags.Internet
                           };

            return entryParams;
        }
    }

    /// <summary>
    /// Class which represents an Unmanaged Connection Status.
    /// </summary>
    internal sealed class ConnectionHandleStatus : ConnectionStatus
    {
        #region Fields

        /// <summary>
        /// Native connection handle.
        /// </summary>
        private IntPtr handle;

        #endregion

        #region Methods

        /// <summary>
        /// Returns the connection handle.
        /// </summary>
        /// <returns>Reference handler value.</returns>
        public IntPtr GetHandle()
        {
            IntPtr value = this.handle;
            return value;
        }

        /// <summary>
        /// Sets the new connection handle.
        /// </summary>
        /// <param name="value">Value to be set.</param>
        public void SetHandle(IntPtr value)
        {
            this.handle = value;
        }

        #endregion
    }

    /// <summary>
    /// Helper class which caches the product names table.
    /// </summary>
    internal sealed class ProductNameTable
    {
        #region Fields

        /// <summary>
        /// Dictionary with the product names.
        /// </summary>
        private static IDictionary<int, string> entries;

        #endregion

        #region Constructor and DTOR

        /// <summary>
        /// Builds the code-to-name map once per AppDomain from "code;name" lines in a string
        /// resource. An exception here surfaces later as TypeInitializationException on any use of
        /// this class.
        /// </summary>
        static ProductNameTable()
        {
            // The dictionary is assigned first so GetEntries() is never null inside the loop.
            SetEntries(new Dictionary<int, string>());

            var table = ResourceStrings.GetStringResourceD();
            // Splitting on both '\r' and '\n' leaves an empty element between each CRLF pair. Such
            // elements have one part and are skipped by the length check below.
            string[] lines = table.Split('\r', '\n');
            for (var index = 0; index < lines.Length; index++)
            {
                string line = lines[index];
                // Only the first two fields are used, so a name containing ';' is cut at that
                // character and any later fields are ignored.
                string[] parts = line.Split(';');
                if (parts.Length >= 2)
                {
                    // A non-numeric code makes Convert.ToInt32 throw, which aborts the whole
                    // table. A duplicate code does not throw; the later line overwrites the
                    // earlier name.
                    GetEntries()[Convert.ToInt32(parts[0])] = parts[1];
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the product names.
        /// </summary>
        public static IDictionary<int, string> GetEntries()
        {
            IDictionary<int, string> value = entries;
            return value;
        }

        /// <summary>
        /// Sets the product names.
        /// </summary>
        static void SetEntries(IDictionary<int, string> value)
        {
            entries = value;
        }

        #endregion
    }

    /// <summary>
    /// Remote assistance helper class
    /// </summary>
    internal sealed class RemoteAssistanceLauncher : IRemoteAssistanceHelper
    {
        #region Fields

        /// <summary>
        /// Internal process launcher helper
        /// </summary>
        private IProcessLauncherHelper processLauncher;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the process launcher.
        /// </summary>
        /// <value>The process launcher.</value>
        public IProcessLauncherHelper ProcessLauncher
        {
            get
            {
                IProcessLauncherHelper launcher = this.processLauncher;
                return launcher;
            }

            set
            {
                this.processLauncher = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Launches the remote assistance process.
        /// </summary>
        /// <returns>if successfully launched <c>true</c>; otherwise, <c>false</c>.</returns>
        public bool LaunchRemoteAssistance()
        {
            // First check that is installed.
            string path = this.GetInstalledPath();
            // A missing registry value counts as not installed. One install attempt is made, then
            // the registry is read again, because the installer is what writes the install path.
            if (string.IsNullOrEmpty(path))
            {
                // If not installed then install it.
                this.InstallRemoteAssistance();

                // Now ask again for it is installed.
                path = this.GetInstalledPath();
            }

            // Check finally that the fully qualified name exist.
            if (string.IsNullOrEmpty(path))
            {
                // The tool is still not registered after the install attempt, for example because
                // no installer file was found or the installer failed.
                return false;
            }

            // Start returns null when the process could not be started, which becomes false here.
            var launchFile = new LaunchFile { FileName = path };

            // After installating the file, try to open the file
            return this.ProcessLauncher.Start(launchFile) != null;
        }

        /// <summary>
        /// Gets the installed path.
        /// </summary>
        /// <returns>The installed path.</returns>
        /// <seealso cref="IAdminProcessHelper.ReadSoftwarePath"/>
        private string GetInstalledPath()
        {
            string value = null;
            // Reads the install-path value under the remote assistance key; the result, not the
            // ref argument, is used.
            string path = this.ProcessLauncher.ProcessHelper.ReadSoftwarePath(RegistryNames.GetRemoteAssistanceKey(), RegistryNames.GetInstallPathValue(), ref value);
            return path;
        }

        /// <summary>
        /// Installs the remote assistance process.
        /// </summary>
        void InstallRemoteAssistance()
        {
            string installerName = RemoteAssistance.Default.InstallerAppName;

            // Search installer app in the current working directory and in the user local configuration path.
            string installerPath = this.FindFile(installerName, new[] { Environment.CurrentDirectory, Factory.Instance.LocalUserConfigurationPath });
            // No installer in any searched location: return quietly. The caller detects this
            // through its second registry read.
            if (string.IsNullOrEmpty(installerPath))
            {
                return;
            }

            // WaitForExit is required so the installer has finished writing the registry before
            // LaunchRemoteAssistance reads the path again.
            var launchFile = new LaunchFile
                            {
                                FileName = installerPath,
                                Arguments = RemoteAssistance.Default.InstallerArgs,
                                WaitForExit = true
                            };

            this.ProcessLauncher.Start(launchFile);
        }

        /// <summary>
        /// Searchs the first appropiarted file in the locations passed.
        /// </summary>
        /// <param name="file">Given file name to search.</param>
        /// <param name="locations">Given locations.</param>
        /// <returns><c>null</c> if not found; otherwise the fully qualified path.</returns>
        private string FindFile(string file, string[] locations)
        {
            // Locations are searched in order and the first existing file wins, so the working
            // directory takes precedence over the user configuration path.
            foreach (string location in locations)
            {
                string candidate = Path.Combine(location, file);
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }

            return null;
        }

        /// <summary>
        /// Unistalls the remote assistance process.
        /// </summary>
        /// <returns><c>true</c> if the service was successfully uninstalled; otherwise, <c>false</c>.</returns>
        public bool UninstallRemoteAssistance()
        {
            // Search for the installation path.
            string value = null;
            // A null value name reads the key's default value, which here is the install directory
            // rather than the executable path.
            string installPath = this.ProcessLauncher.ProcessHelper.ReadSoftwarePath(RegistryNames.GetRemoteAssistanceKey(), null, ref value);
            if (string.IsNullOrEmpty(installPath))
            {
                return false;
            }

            string uninstallerPath = Path.Combine(installPath, RemoteAssistance.Default.UninstallerAppName);

            // Create full uninstaller file path.
            var launchFile = new LaunchFile
                            {
                                FileName = uninstallerPath,
                                Arguments = RemoteAssistance.Default.UninstallerArgs,
                                WaitForExit = true
                            };
            // WaitForExit makes ExitCode available; only a started process that exits with code 0
            // counts as a successful uninstall.
            ProcessInfo processInfo = this.ProcessLauncher.Start(launchFile);
            return processInfo != null && processInfo.ExitCode == 0;
        }
        #endregion
    }

    /// <summary>
    /// Class which pumps the native network notifications to the registered listeners.
    /// </summary>
    internal sealed class NotificationPump
    {
        #region Fields

        /// <summary>
        /// Native event delegate
        /// </summary>
        private event EventHandler Event;

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly NotificationPump Instance = new NotificationPump();

        /// <summary>
        /// Event loop started indicator.
        /// </summary>
        private bool eventLoopStarted;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPump"/> class. 
        /// </summary>
        public NotificationPump()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds an Event callback handle.
        /// </summary>
        /// <param name="handler">Callback method value.</param>
        public void AddListener(EventHandler handler)
        {
            // Lock-free subscribe: combine against a snapshot and publish it only if no other
            // thread replaced the delegate meanwhile, otherwise retry with the newer value.
            EventHandler current = this.Event;
            EventHandler expected;
            EventHandler combined;
            do
            {
                expected = current;
                combined = (EventHandler)Delegate.Combine(expected, handler);
                current = Interlocked.CompareExchange(ref this.Event, combined, expected);
            }
            while ((object)current != expected);
        }

        /// <summary>
        /// Removes an Event callback handle.
        /// </summary>
        /// <param name="handler">Callback method value.</param>
        public void RemoveListener(EventHandler handler)
        {
            // Same compare-and-swap loop as AddListener. Delegate.Remove drops the last matching
            // entry, and removing a handler that is not subscribed leaves the list unchanged.
            EventHandler current = this.Event;
            EventHandler expected;
            EventHandler remaining;
            do
            {
                expected = current;
                remaining = (EventHandler)Delegate.Remove(expected, handler);
                current = Interlocked.CompareExchange(ref this.Event, remaining, expected);
            }
            while ((object)current != expected);
        }

        /// <summary>
        /// Returns the Event loop indicator.
        /// </summary>
        /// <returns>The Event loop as boolean value.</returns>
        public bool IsRunning()
        {
            bool running = this.eventLoopStarted;
            return running;
        }

        /// <summary>
        /// Sets the Event loop indicator.
        /// </summary>
        void SetRunning(bool running)
        {
            this.eventLoopStarted = running;
        }

        /// <summary>
        /// Starts the notification listener thread.
        /// </summary>
        public void Start()
        {
            bool running = this.IsRunning();
            if (!running)
            {
                // The loop blocks indefinitely, so it is queued as a long-running MTA work item
                // rather than run on the caller's thread.
                Factory.Instance.Helpers.ThreadsHelper.QueueLongRunning(this.RunLoop, ApartmentState.MTA);
            }
        }

        /// <summary>
        /// Waits for the native notifications and raises the Event for each one.
        /// </summary>
        private void RunLoop()
        {
            // ERROR_IO_PENDING: with an OVERLAPPED argument, NotifyRouteChange returns this code
            // and signals the event on the next route change.
            const int ErrorIoPending = 997;

            try
            {
                // Set the global flag to indicate we're in the event loop
                this.SetRunning(true);
                // A background thread does not keep the process alive at shutdown.
                Thread.CurrentThread.IsBackground = true;
                var notifyEvent = new AutoResetEvent(false);
                IntPtr handle;
                var overlapped = new NativeOverlapped { EventHandle = notifyEvent.SafeWaitHandle.DangerousGetHandle() };
                while (!notifyEvent.SafeWaitHandle.IsClosed)
                {
                    // Each request fires only once, so the call must be repeated on every
                    // iteration to keep receiving notifications.
                    int result = NativeIpHelper.NotifyRouteChange(out handle, ref overlapped);
                    if (result == ErrorIoPending)
                    {
                        // The auto-reset event rearms itself after this wait, so the next
                        // iteration blocks until the next change.
                        notifyEvent.WaitOne();

                        if (this.Event != null)
                        {
                            this.Event.Invoke(this, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        // Any other code, including immediate success, ends the loop with an
                        // exception. The finally block clears the running flag so Start can queue
                        // the loop again.
                        throw new Win32Exception(result);
                    }
                }
            }
            finally
            {
                this.SetRunning(false);
            }
        }
        #endregion
    }

    /// <summary>
    /// Converter class which escapes the non printable characters of a string.
    /// </summary>
    internal static class QuotedPrintableEncoder
    {
        #region Fields

        /// <summary>
        /// Generic encoding type.
        /// </summary>
        private static Encoding utf;

        #endregion

        #region Constructor and DTOR

        /// <summary>
        /// Initializes static members of the <see cref="QuotedPrintableEncoder"/> class.
        /// </summary>
        static QuotedPrintableEncoder()
        {
            SetEncoding(Encoding.UTF8);
        }

        #endregion

        /// <summary>
        /// Returns the UTF or encoding type.
        /// </summary>
        /// <returns>Encoding value.</returns>
        public static Encoding GetEncoding()
        {
            Encoding value = utf;
            return value;
        }

        /// <summary>
        /// Sets the UTF or encoding type.
        /// </summary>
        private static void SetEncoding(Encoding value)
        {
            utf = value;
        }

        /// <summary>
        /// Converts a string by escaping its UTF 8 bytes.
        /// </summary>
        /// <param name="text">Given string to be converted.</param>
        /// <param name="encoded">A value indicating whether any part of the string was converted or not.</param>
        /// <returns>If succeeded the converted string, otherwise the given value.</returns>
        public static string QuotedPrintableEncode(string text, out bool encoded)
        {
            // Index of the first character not yet copied. It stays 0 only when nothing was
            // escaped, because every escape moves it past that character.
            int start = 0;

            var builder = new StringBuilder();
            for (int index = 0; index < text.Length; index++)
            {
                char current = text[index];
                // Each escaped char becomes its UTF-8 bytes as "\xNN". Example: "a=b" gives
                // "a\x3db", and "é" gives "\xc3\xa9".
                if (MustEncode(current))
                {
                    // Append the piece of ASCII from start to the current position
                    int count = index - start;
                    builder.Append(text, start, count);

                    var chars = new char[1];
                    chars[0] = current;
                    // Each UTF-16 unit is encoded on its own, so the two halves of a surrogate
                    // pair are not encoded together as one code point.
                    byte[] bytes = QuotedPrintableEncoder.GetEncoding().GetBytes(chars);
                    foreach (byte value in bytes)
                    {
                        builder.AppendFormat("\\x{0:x2}", value);
                    }

                    // Move the start to next character
                    start = index + 1;
                }
            }

            // Nothing needed escaping, including for an empty string: the original instance is
            // returned and encoded is false. A null text throws before reaching here.
            if (start == 0)
            {
                encoded = false;
                return text;
            }

            // Append the piece of ASCII from start to the end of the string.
            int remaining = text.Length - start;
            builder.Append(text, start, remaining);

            encoded = true;
            return builder.ToString();
        }

        /// <summary>
        /// Returns whether the specified character should be
        /// converted.
        /// </summary>
        /// <param name="value">Given character.</param>
        /// <returns><c>true</c> if given a char which should be converted;
        /// otherwise <c>false</c></returns>
        private static bool MustEncode(char value)
        {
            // Escapes control characters, '=', and everything above 127. DEL (127) itself passes
            // through unchanged.
            return value < ' ' || value > 127 || value == '=';
        }
    }
}
