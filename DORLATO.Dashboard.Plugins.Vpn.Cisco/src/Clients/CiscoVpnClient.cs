namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Clients
{
    using Properties;
    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.BusinessEntities;
    using DORLATO.Dashboard.Core.Exceptions;
    using DORLATO.Dashboard.Plugins.VpnClient.Clients;
    using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
    using Factory = DORLATO.DashBoard.Core.Factory;
    using System;
    using System.Collections.Generic;
    using Core.Interfaces;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Defines the <see cref="CiscoVpnClient"/> class.
    /// </summary>
    public class CiscoVpnClient : StandardVpnClient<CiscoVpnProfile, GenericVpnInfo>, IVpnClient
    {
        /// <summary>
        /// Defines the _registryHelper
        /// </summary>
        private IRegistryHelper _registryHelper;

        /// <summary>
        /// Defines the _installPath
        /// </summary>
        private string _installPath;
        /// <summary>
        /// Defines the _logo
        /// </summary>
        private string _logo;
        /// <summary>
        /// Defines the _isConnected
        /// </summary>
        private bool _isConnected;

        /// <summary>
        /// Initializes a new instance of the <see cref="CiscoVpnClient"/> class.
        /// </summary>
        public CiscoVpnClient()
        {
            // Tunnels is created once in the constructor and is never null afterwards. Initialize
            // fills it and the editor appends to it, possibly from other threads.
            this.Logo = new Core.Helpers.ResourcesHelper().GetLinkedResourcePath(Resources.CiscoLogo);
            this.Tunnels = (IList<string>)Factory.Instance.Lists.CreateThreadSafeList<string>(true);
        }

        /// <summary>
        /// Gets or sets the registry helper.
        /// </summary>
        private IRegistryHelper RegistryHelper
        {
            get { return this._registryHelper; }
            set { this._registryHelper = value; }
        }

        /// <summary>
        /// Gets or sets the Install Path.
        /// </summary>
        public string InstallPath
        {
            get { return this._installPath; }
            private set { this._installPath = value; }
        }

        /// <summary>
        /// Gets or sets the logo path.
        /// </summary>
        public string Logo
        {
            get { return this._logo; }
            private set { this._logo = value; }
        }

        /// <summary>
        /// Gets Tunnel list
        /// </summary>
        public IList<string> Tunnels { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the client is connected.
        /// </summary>
        private bool IsConnected
        {
            get { return this._isConnected; }
            set { this._isConnected = value; }
        }

        /// <summary>
        /// Initializes the Cisco VPN client. 
        /// </summary>
        public override void Initialize()
        {
            // The base class runs first so that Profile exists before its connection and
            // disconnection file names are set below.
            base.Initialize();

            this.InitializeRegistryHelper();

            this.InstallPath = this.GetCiscoInstallPath();
            // A missing or empty registry value means the client is not installed. Initialize
            // stops with VpnClientException before touching any path.
            if (string.IsNullOrEmpty(this.InstallPath))
            {
                throw new VpnClientException(Messages.CiscoClientNotInstalled);
            }

            // Always true once the check above has passed.
            if (!string.IsNullOrEmpty(InstallPath))
            {
                // Tunnels is filled anew, so calling Initialize again lists each profile once.
                this.Tunnels.Clear();
                this.PushListValues();
            }
        }

        /// <summary>
        /// The selected profile's connection, run by the client program of the install folder.
        /// </summary>
        protected override VpnLaunchInfo GetConnectionLaunchInfo()
        {
            this.Profile.Info.Connection.FileName = Path.Combine(this.InstallPath, Resources.ConnectExecutableName);
            return new VpnLaunchInfo { File = this.Profile.Info.Connection };
        }

        protected override VpnLaunchInfo GetDisconnectionLaunchInfo()
        {
            this.Profile.Info.Disconnection.FileName = Path.Combine(this.InstallPath, Resources.DisconnectExecutableName);
            return new VpnLaunchInfo { File = this.Profile.Info.Disconnection };
        }

        /// <summary>
        /// Initializes the Registry Helper
        /// </summary>
        private void InitializeRegistryHelper()
        {
            this.RegistryHelper = Factory.Instance.Helpers.CreateRegistryHelper(Microsoft.Win32.RegistryView.Default);
        }

        /// <summary>
        /// Gets Cisco profile file name.
        /// </summary>
        /// <returns>Cisco profile file name.</returns>
        protected override string GetFileName()
        {
            return Resources.ProfileName;
        }

        /// <summary>
        /// Connects client.
        /// </summary>
        protected override bool LaunchConnection(VpnLaunchInfo info)
        {
            bool result = base.LaunchConnection(info);
            this.IsConnected = true;
            return result;
        }

        /// <summary>
        /// Disconnects client.
        /// </summary>
        protected override bool LaunchDisconnection(VpnLaunchInfo info)
        {
            // The process is killed only when the setting is on and this instance itself
            // connected. IsConnected is tracked in memory only and is not read from the system.
            if (Properties.Settings.Default.KillProcessBeforeDisconnect && this.IsConnected)
            {
                this.KillProcess();
            }

            bool result = base.LaunchDisconnection(info);
            this.IsConnected = false;
            return result;
        }

        /// <summary>
        /// Kill process before disconnect
        /// </summary>
        private void KillProcess()
        {
            try
            {
                // Processes are matched by the connect executable's name, then by the full module
                // path below, so a same-named program in another folder is left running.
                Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(this.Profile.Info.Connection.FileName));
                ProcessModule module;
                foreach (var process in processes)
                {
                    // Reading MainModule can throw, for example on access denied. The catch below
                    // logs the error and ends the loop, so any later matches are not killed.
                    module = process.MainModule;
                    if (module != null && string.Equals(module.FileName, this.Profile.Info.Connection.FileName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        process.Kill();
                        TraceWriter.WriteLine(TraceSwitches.TraceSwitch, "Kill Process before disconnect");
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.WriteException(TraceSwitches.TraceSwitch, ex);
            }
        }

        /// <summary>
        /// Push tunnel list values
        /// </summary>
        private void PushListValues()
        {
            string pathProfiles = Path.Combine(InstallPath, Resources.ProfilesPath);

            // Throws when the profiles folder does not exist. Initialize does not catch this.
            string[] profiles = Directory.GetFiles(pathProfiles, Resources.FilePattern);

            foreach (string tunnel in profiles)
            {
                Tunnels.Add(Path.GetFileNameWithoutExtension(tunnel));
            }
        }

        /// <summary>
        /// Get the Cisco Installtion path from the registry.
        /// </summary>
        /// <returns>Cisco install path value.</returns>
        public string GetCiscoInstallPath()
        {
            object value;
            this.RegistryHelper.TryGetValue(Microsoft.Win32.Registry.LocalMachine, Resources.RegistryKeyName, Resources.InstallPathConst, out value);

            // When the value is missing, TryGetValue leaves it null and Convert.ToString(null)
            // returns an empty string, so Initialize treats that as not installed.
            return Convert.ToString(value) ?? string.Empty;
        }
    }
}
