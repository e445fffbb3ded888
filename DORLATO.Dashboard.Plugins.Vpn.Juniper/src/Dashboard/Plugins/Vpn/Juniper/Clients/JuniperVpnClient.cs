/*
 * Runs the VPN client for these profiles on top of StandardVpnClient. Initialize reads install
 * folders from the registry and throws when it finds none. The overrides supply the executable
 * name and the launch info for connecting and disconnecting. A connection first asks the user for
 * a password on the UI thread, then builds the command-line arguments from the profile. A
 * disconnection reuses the profile's stored disconnection entry as it is.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.Clients;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using Factory = DORLATO.DashBoard.Core.Factory;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients
{
    public class JuniperVpnClient : StandardVpnClient<JuniperVpnProfile, GenericVpnInfo>, IVpnClient
    {
        #region Fields

        private string m_logo;
        /// <summary>
        /// Null until Initialize runs; it then holds one entry for each install subkey that carries
        /// the install-path value.
        /// </summary>
        private IList<string> m_installPaths;
        private IRegistryHelper m_registryHelper;

        #endregion

        #region Constructors

        /// <summary>
        /// Only the logo path is resolved here, from the resource named by ConfigStrings.Path;
        /// nothing touches the registry before Initialize.
        /// </summary>
        public JuniperVpnClient()
        {
            // Load Icon
            ResourcesHelper resourcesHelper = new ResourcesHelper();
            Logo = resourcesHelper.GetLinkedResourcePath(ConfigStrings.Path);
        }

        #endregion

        #region Properties

        public IList<string> InstallPaths
        {
            get { return m_installPaths; }
            private set
            {
                m_installPaths = value;
            }
        }

        public string Logo
        {
            get { return m_logo; }
            private set
            {
                m_logo = value;
            }
        }

        private IRegistryHelper RegistryHelper
        {
            get { return m_registryHelper; }
            set { m_registryHelper = value; }
        }

        #endregion

        #region Methods

        public override void Initialize()
        {
            base.Initialize();

            // RegistryHelper must be set before DetectInstallPath runs, because that method reads
            // through it.
            RegistryHelper = Factory.Instance.Helpers.CreateRegistryHelper(Microsoft.Win32.RegistryView.Default);
            InstallPaths = DetectInstallPath();

            // InstallPaths stays assigned to the empty list, but the exception stops
            // initialization.
            if (InstallPaths.Count == 0)
            {
                throw new VpnClientException(ErrorMessages.NoValidInstall);
            }
        }

        /// <summary>
        /// Looks under HKLM at the install key and treats each subkey as a candidate. Only subkeys
        /// with the install-path value contribute, converted with Convert.ToString. A null subkey
        /// list gives an empty result, and duplicate paths are kept.
        /// </summary>
        private IList<string> DetectInstallPath()
        {
            IList<string> paths = new List<string>();
            string[] subKeyNames = RegistryHelper.GetSubKeyNames(Microsoft.Win32.Registry.LocalMachine, ConfigStrings.RegistryInstallKey);
            if (subKeyNames != null)
            {
                foreach (string subKeyName in subKeyNames)
                {
                    string subKeyFullPath = DORLATO.DashBoard.Core.Utils.CombinePaths(ConfigStrings.RegistryInstallKey, subKeyName);

                    object installPath;
                    if (RegistryHelper.TryGetValue(Microsoft.Win32.Registry.LocalMachine, subKeyFullPath, ConfigStrings.RegistryJuniperInstallPath, out installPath))
                    {
                        paths.Add(Convert.ToString(installPath));
                    }
                }
            }

            return paths;
        }

        protected override string GetFileName()
        {
            return ConfigStrings.JuniperVirtualExe;
        }

        protected override VpnLaunchInfo GetConnectionLaunchInfo()
        {
            // GetPassword shows a modal window, so it is run on the UI thread. A cancelled dialog
            // returns an empty string, which skips the branch below.
            string password = TaskManager.InvokeInUI<string>(GetPassword);
            if (!string.IsNullOrEmpty(password))
            {
                // Arguments holds the real password, while TraceArguments is built the same way
                // with a fixed mask in its place. Both are empty when the URL, user name or realm
                // is empty, even if a password was typed.
                Profile.Info.Connection.Arguments = CreateArguments(Profile.Url, Profile.Certificate, Profile.UserName, password, Profile.Realm);
                Profile.Info.Connection.TraceArguments = CreateArguments(Profile.Url, Profile.Certificate, Profile.UserName, "****", Profile.Realm);
                return new VpnLaunchInfo { File = Profile.Info.Connection };
            }
            // Without a password nothing is launched: Connect reports a configuration error.
            return null;
        }

        protected override VpnLaunchInfo GetDisconnectionLaunchInfo()
        {
            // Needs no password: the arguments were set in the profile constructor and the file
            // name by OnSelectedClientChanged.
            return new VpnLaunchInfo { File = Profile.Info.Disconnection };
        }

        private string GetPassword()
        {
            IPasswordWindow passwordWindow = Factory.Instance.WindowsFactory.CreatePasswordWindow();
            return passwordWindow.ShowModal() ? passwordWindow.Password : string.Empty;
        }

        /// <summary>
        /// Fills the resource format string with the values in the order url, cert, userName,
        /// password, realm. The certificate is the only value left unchecked, so a null certificate
        /// still formats.
        /// </summary>
        private static string CreateArguments(string url, string cert, string userName, string password, string realm)
        {
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(url) || string.IsNullOrEmpty(realm))
            {
                return string.Empty;
            }

            return string.Format(CultureInfo.CurrentCulture, ConfigStrings.FormatJuniperArg, url, cert, userName, password, realm);
        }

        #endregion
    }
}
