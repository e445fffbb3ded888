namespace DORLATO.Dashboard.Plugins.Vpn.Cisco.Clients
{
    using Core.BusinessEntities;
    using Core.Common;
    using Properties;
    using DORLATO.Dashboard.Core.Interfaces;
    using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
    using System;

    /// <summary>
    /// Represents a Cisco VPN client network profile.
    /// </summary>
    public class CiscoVpnProfile : GenericVpnProfile, ICloneable<CiscoVpnProfile>
    {
        /// <summary>
        /// The _profile name
        /// </summary>
        private string _profileName;


        /// <summary>
        /// Initializes a new instance of the <see cref="CiscoVpnProfile"/> class.
        /// </summary>
        public CiscoVpnProfile()
        {
            // The connect call does not wait for the client to exit, while the disconnect call
            // does, so disconnection finishes before control returns.
            this.Info.Connection.Arguments = Resources.ConnectArgument;

            this.Info.Disconnection.Arguments = Resources.DisonnectArgument;

            this.Info.Connection.WaitForExit = false;

            this.Info.Disconnection.WaitForExit = true;
        }

        /// <summary>
        /// Gets or sets the profile name.
        /// </summary>
        public string ProfileName
        {
            get
            {
                return this._profileName;
            }
            set
            {
                // SetProperty calls OnTunnelFilePaths when the name changes, keeping the connect
                // arguments in line with the chosen tunnel.
                this.SetProperty("ProfileName", ref this._profileName, value, OnTunnelFilePaths);
            }
        }

        /// <summary>
        /// Tunnel change handler.
        /// </summary>
        /// <param name="value">The new tunnel value.</param>
        private void OnTunnelFilePaths(string value)
        {
            // The arguments are rebuilt from the base connect argument each time, so earlier
            // tunnel names do not pile up.
            this.Info.Connection.Arguments = string.Format(Resources.ConnectionArgumentFormat, Resources.ConnectArgument,value);
        }

        /// <summary>
        /// Gets a value indicating whether this new profile is valid
        /// </summary>
        public override bool IsValid
        {
            // A profile is valid only when it has a tunnel name and a device, in addition to the
            // base checks.
            get { return base.IsValid && !string.IsNullOrEmpty(this.ProfileName) && this.Info.Device != null; }
        }

        #region ICloneable Interface
        /// <summary>
        /// IClonable Clone method Implementation
        /// </summary>
        CiscoVpnProfile ICloneable<CiscoVpnProfile>.Clone()
        {
            // The cast assumes the base Clone returns the runtime type, CiscoVpnProfile.
            return (CiscoVpnProfile)((ICloneable<IVpnProfile>)this).Clone();
        }
        #endregion
    }
}
