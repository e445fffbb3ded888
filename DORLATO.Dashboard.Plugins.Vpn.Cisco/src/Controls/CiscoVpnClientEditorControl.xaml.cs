namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Controls
{
    using DORLATO.Dashboard.Core;
    using DORLATO.Dashboard.Core.Helpers;
    using DORLATO.Dashboard.Plugins.Vpn.Cisco.Clients;
    using DORLATO.Dashboard.Plugins.Vpn.Cisco.Properties;
    using DORLATO.Dashboard.Plugins.VpnClient.Controls;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Logique d'interaction pour CiscoVpnClientEditorControl.xaml
    /// </summary>	
    public partial class CiscoVpnClientEditorControl : VpnEditorControl<CiscoVpnProfile>
    {
        /// <summary>
        /// The <see cref="ProfilePath" /> dependency property
        /// </summary>
        public static readonly DependencyProperty ProfilePathProperty =
            DependencyProperty.Register("ProfilePath", typeof(string), typeof(CiscoVpnClientEditorControl), new UIPropertyMetadata(string.Empty, OnProfilePathChanged));

        /// <summary>
        /// The <see cref="Devices" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty DevicesProperty =
            DependencyProperty.Register("Devices", typeof(IList<DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo>), typeof(CiscoVpnClientEditorControl), new UIPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Initializes a new instance of the <see cref="CiscoVpnClientEditorControl" /> class.
        /// </summary>
        public CiscoVpnClientEditorControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the Cisco client profile path.
        /// </summary>
        public string ProfilePath
        {
            get { return (string)this.GetValue(ProfilePathProperty); }
            set { this.SetValue(ProfilePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the devices.
        /// </summary>
        public IList<DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo> Devices
        {
            get { return (IList<DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo>)this.GetValue(DevicesProperty); }
            set { this.SetValue(DevicesProperty, value); }
        }

        /// <summary>
        /// Called when VPN client has changed.
        /// </summary>
        /// <param name="d">Sender dependency object.</param>
        /// <param name="e">Dependency property changed arguments.</param>
        protected override void OnVpnClientChanged(DependencyPropertyChangedEventArgs e)
        {
            // Returns quietly when the new value is not a CiscoVpnClient or the sender is not this
            // editor type, so a null or foreign client leaves Devices as it was.
            var newClient = e.NewValue as CiscoVpnClient;
            var editor = this;

            if (newClient == null || editor == null)
            {
                return;
            }

            // The device list is rebuilt each time the client changes, filtered by the Cisco
            // device string, so the editor never shows devices from an earlier client.
            editor.Devices = newClient.VpnService.GetDevices(Properties.Resources.CiscoDeviceString, true);

            TraceWriter.WriteLine(TraceSwitches.TraceSwitch, "Cisco Vpn Client set Device...");

            // The trace result only records whether the profile already has a device. Nothing here
            // picks a device for the profile.
            if (newClient.Profile.Info.Device != null)
            {
                TraceWriter.WriteFormattedLine(DORLATO.Dashboard.Core.BusinessEntities.TraceWriterLevel.Information, TraceSwitches.TraceSwitch, "Device Found: {0}", newClient.Profile.Info.Device.FriendlyName);
            }
            else
            {
                TraceWriter.WriteLine(TraceSwitches.TraceSwitch, "Device Is Null: NOT Found");
            }
        }

        /// <summary>
        /// Called when profile path is changed.
        /// </summary>
        /// <param name="d">Sender dependency object.</param>
        /// <param name="e">Dependency property changed arguments.</param>
        private static void OnProfilePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var editor = d as CiscoVpnClientEditorControl;

            if (editor == null)
            {
                return;
            }

            // The chosen file is copied first and only its bare name is stored. A null or empty
            // path gives an empty name, which makes the profile fail IsValid.
            var profilePath = editor.CopyProfile(e.NewValue as string);
            editor.ClonedProfile.ProfileName = profilePath;
        }

        /// <summary>
        /// Copies the specified file to the client profile folder.
        /// </summary>
        /// <param name="profilePath">The profile path to copy.</param>
        private string CopyProfile(string profilePath)
        {
            // The cast throws when VpnClient is not a CiscoVpnClient. InstallPath must already be
            // set by Initialize, or Path.Combine fails on null.
            var client = (CiscoVpnClient)this.VpnClient;
            string profilesPath = Path.Combine(client.InstallPath, Properties.Resources.ProfilesPath);

            if (string.IsNullOrEmpty(profilePath))
            {
                return string.Empty;
            }

            // File.Copy is called with overwrite, so importing a file whose name is already in
            // the profiles folder replaces the existing copy.
            File.Copy(profilePath, Path.Combine(profilesPath, Path.GetFileName(profilePath)), true);

            // A tunnel is named by its file name without extension, the same form PushListValues
            // uses. For example, C:\x\Office.pcf becomes "Office".
            string newPath = Path.GetFileNameWithoutExtension(profilePath);

            // The new name is appended even if it is already listed, so a duplicate can appear in
            // Tunnels.
            if (client.Tunnels != null)
            {
                client.Tunnels.Add(newPath);
            }

            return newPath;
        }
    }
}
