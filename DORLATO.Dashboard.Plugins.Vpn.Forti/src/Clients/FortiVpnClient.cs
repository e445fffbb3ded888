using System;
using System.Collections;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.Clients;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using FCCOMINTDLLLib;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Clients
{
	/// <summary>
	/// The vendor's client, driven through its COM server (Interop.FCCOMINTDLLLib): the tunnels
	/// configured in it are listed, and the profile's tunnel is connected and disconnected by
	/// name. The state is the tunnel's, read from the COM server.
	/// </summary>
	public class FortiVpnClient : BaseVpnClient<FortiVpnProfile>
	{
		private VPNClass vpn;

		public FortiVpnClient()
		{
			this.Tunnels = (IList<Tunnel>)Factory.Instance.Lists.CreateThreadSafeList<Tunnel>(true);
		}

		/// <summary>
		/// The tunnels the vendor's client holds, as read by the last RefreshTunnels.
		/// </summary>
		public IList<Tunnel> Tunnels { get; private set; }

		public override bool CanHaveStates
		{
			get { return true; }
		}

		private VPNClass Vpn
		{
			get { return this.vpn ?? (this.vpn = new VPNClass()); }
		}

		protected override string GetFileName()
		{
			return "FortiVpnProfiles";
		}

		public void RefreshTunnels()
		{
			var names = this.Vpn.GetTunnelList() as IEnumerable;
			this.Tunnels.Clear();
			if (names == null)
			{
				return;
			}
			foreach (object name in names)
			{
				this.Tunnels.Add(new Tunnel { Name = Convert.ToString(name) });
			}
		}

		public override ActionStatus Connect()
		{
			return this.Run(ConnectionState.Connecting, tunnel => this.Vpn.Connect(tunnel), VpnClientRes.ConnectionFailed);
		}

		public override ActionStatus Disconnect()
		{
			return this.Run(ConnectionState.DisconnectionRequested, tunnel => this.Vpn.Disconnect(tunnel), VpnClientRes.DisconnectionFailed);
		}

		public override void CheckForAdapter()
		{
			if (this.Profile == null || this.Profile.CurrentTunnel == null)
			{
				return;
			}
			try
			{
				this.Profile.State = this.Vpn.IsConnected(this.Profile.CurrentTunnel.Name) ? ConnectionState.Connected : ConnectionState.Disconnected;
			}
			catch (Exception)
			{
				this.Profile.State = ConnectionState.Error;
			}
			this.Profile.CurrentTunnel.State = this.Profile.State;
		}

		/// <summary>
		/// A profile without a tunnel is a configuration error; a failing COM call becomes a
		/// VpnClientException with the given message.
		/// </summary>
		private ActionStatus Run(ConnectionState transientState, Action<string> action, string failure)
		{
			if (this.Profile == null || this.Profile.CurrentTunnel == null)
			{
				return ActionStatus.ConfigurationError;
			}

			this.Profile.State = transientState;
			try
			{
				action(this.Profile.CurrentTunnel.Name);
			}
			catch (Exception ex)
			{
				this.Profile.State = ConnectionState.Error;
				throw new VpnClientException(failure, ex);
			}
			this.CheckForAdapter();
			return ActionStatus.NoError;
		}
	}
}
