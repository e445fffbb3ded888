/*
 * Editor view for a profile of this VPN client. When a client is bound, it loads the network
 * devices and marks the profile's process as hidden. If a URL is set, it also downloads that page
 * in the background and reads the realm names from the option tags in its first script block.
 * LoadingRealms stays true for the whole download and parse, and the refresh command is disabled
 * until it turns false.
 */
using DORLATO.Dashboard.Core;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Plugins.Vpn.Juniper.Clients;
using DORLATO.Dashboard.Plugins.VpnClient.Controls;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace DORLATO.Dashboard.Plugins.Vpn.Juniper.Controls
{
    public partial class JuniperVpnClientEditorControl : VpnEditorControl<JuniperVpnProfile>
    {
        #region Fields

        /// <summary>
        /// Defaults to null; the constructor swaps in a thread-safe list, which RetrieveRealms
        /// later updates from a background task.
        /// </summary>
        public static readonly DependencyProperty RealmsProperty = DependencyProperty.Register("Realms", typeof(IList<string>), typeof(JuniperVpnClientEditorControl), new UIPropertyMetadata(null));
        /// <summary>
        /// True only while RetrieveRealms is running; OnRefreshCanExecute reads it.
        /// </summary>
        public static readonly DependencyProperty LoadingRealmsProperty = DependencyProperty.Register("LoadingRealms", typeof(bool), typeof(JuniperVpnClientEditorControl), new UIPropertyMetadata(false));
        public static readonly DependencyProperty DevicesProperty = DependencyProperty.Register("Devices", typeof(IList<DeviceInfo>), typeof(JuniperVpnClientEditorControl), new UIPropertyMetadata(null));

        #endregion

        #region Constructors

        public JuniperVpnClientEditorControl()
        {
            InitializeComponent();

            // Without a list factory, Realms stays null.
            if (Factory.Instance.Lists != null)
            {
                this.Realms = Factory.Instance.Lists.CreateThreadSafeList<string>(true);
            }
        }

        #endregion

        #region Properties

        public IList<string> Realms
        {
            get { return (IList<string>)GetValue(RealmsProperty); }
            set { SetValue(RealmsProperty, value); }
        }

        public bool LoadingRealms
        {
            get { return (bool)GetValue(LoadingRealmsProperty); }
            set { SetValue(LoadingRealmsProperty, value); }
        }

        public IList<DeviceInfo> Devices
        {
            get { return (IList<DeviceInfo>)GetValue(DevicesProperty); }
            set { SetValue(DevicesProperty, value); }
        }

        #endregion

        #region Methods

        #region DependencyProperties

        protected override void OnVpnClientChanged(DependencyPropertyChangedEventArgs e)
        {
            // Only a new client of this type starts setup; a null client or one of another type
            // leaves the control as it was.
            JuniperVpnClient newClient = e.NewValue as JuniperVpnClient;
            JuniperVpnClientEditorControl control = this;
            if (newClient != null && control != null)
            {
                TraceWriter.WriteLine(TraceSwitches.Switch, "----- Starting profile edition -----");
                control.InitializeControl();   // Initialize control after client Initialization
            }
        }

        #endregion

        #region Methods

        private void InitializeControl()
        {
            if (VpnClient.VpnService != null)
            {
                Devices = VpnClient.VpnService.GetDevices(ConfigStrings.ExcludedDevices, true);
            }

            // Without a profile the method stops here, so no realm loading starts and
            // IsProcessHidden is not set.
            if (VpnClient.Profile == null)
            {
                TraceWriter.WriteLine(TraceSwitches.Switch, "Profile not set");
                return;
            }

            if (VpnClient.Profile.Info.Device != null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, TraceSwitches.Switch, "Device set with name {0}", VpnClient.Profile.Info.Device.FriendlyName);
            }
            else
            {
                TraceWriter.WriteLine(TraceSwitches.Switch, "Device not set");
            }

            if (!string.IsNullOrEmpty(VpnClient.Profile.Url))
            {
                TraceWriter.WriteLine(TraceSwitches.Switch, "Url is not empty, start loading list of Realms in background");
                TaskManager.ExecuteBackground(RetrieveRealms);
            }

            TraceWriter.WriteLine(TraceSwitches.Switch, "Juniper window hidden");
            // Set each time a client with a profile is bound, whatever its device or URL.
            VpnClient.Profile.Info.IsProcessHidden = true;
        }

        private void RetrieveRealms()
        {
            // The finally block clears this flag even when the URL check, the download or the
            // parse throws, so refresh becomes available again.
            LoadingRealms = true;
            try
            {
                // The URL tested here comes from ClonedProfile, while InitializeControl tested
                // VpnClient.Profile.Url.
                if (string.IsNullOrEmpty(ClonedProfile.Url))
                {
                    throw new VpnClientException(ErrorMessages.NoValidUrl);
                }

                // fetch url content
                string htmlText = DownloadRealmsString(ClonedProfile.Url);

                // Initialize list with parsed data
                IList<string> realms = ParseRealms(htmlText);

                // Update inner list for editor UI
                ListsHelper.Update<string>(Realms, realms);
            }
            finally
            {
                LoadingRealms = false;
            }
        }

        private string DownloadRealmsString(string url)
        {
            // Any failure, from a malformed URL to a network error, is rethrown as a
            // VpnClientException with the original as its inner exception. The WebClient is
            // disposed either way.
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    return client.DownloadString(url);
                }
            }
            catch (Exception exception)
            {
                throw new VpnClientException(ErrorMessages.InvalidUrl, exception);
            }
        }

        private IList<string> ParseRealms(string htmlText)
        {
            IList<string> realms = new List<string>();

            // Group 1 holds the script body from its first '<' up to the closing tag, and only
            // this first script match is used.
            var javascriptMatch = RegexHelper.RegexMatch(htmlText, @"<script\b[^<]*((?:(?!<\/script>)<[^<]*)*)<\/script>");
            if (javascriptMatch.Success)
            {
                string javascriptText = javascriptMatch.Groups[1].Value;
                // Captures the value of tags such as <option value="Users"> or <Option selected
                // value="Admins">, giving "Users" and "Admins" in page order. The value attribute
                // must directly follow the tag name and be directly followed by '>'.
                var matches = RegexHelper.RegexMatches(javascriptText, @"<(?:option|\bOption selected)\b\s+value\s*=\s*""([^""]*)"">");
                if (matches != null)
                {
                    foreach (Match match in matches)
                    {
                        realms.Add(match.Groups[1].Value);
                    }
                }
            }

            // A page with no script block or no matching tags gives an empty list.
            return realms;
        }

        private void OnRefreshCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Prevents a second load from starting while one is running.
            e.CanExecute = !this.LoadingRealms;
            e.Handled = true;
        }

        private void OnRefreshExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(RetrieveRealms);
            e.Handled = true;
        }

        #endregion

        #endregion
    }
}
