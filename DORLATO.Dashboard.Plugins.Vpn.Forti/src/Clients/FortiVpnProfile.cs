/*
 * Holds a named VPN profile with its current tunnel and connection state, and can report whether
 * it is usable and copy itself. State and CurrentTunnel are set through NotifyObject.SetProperty,
 * while Name and DoActionOnStateUnchanged write their fields directly.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using System;

namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Clients
{
    public class FortiVpnProfile : NotifyObject, ICloneable<FortiVpnProfile>, IValidatedElement
    {
        Tunnel _Tunnel;
        ConnectionState _State;
        string _Name;
        bool _DoActionOnStateUnchanged;

		public event EventHandler StateChanged;

		//Connection state
		public ConnectionState State
		{
			get { return _State; }
			// The callback passed to SetProperty raises StateChanged with empty args, guarded
			// against having no subscribers.
			set { SetProperty<ConnectionState>("State", ref _State, value, (s) => { if (StateChanged != null) StateChanged(this, EventArgs.Empty); }); }
		}

		//Name
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

        //CurrentTunnel
        public Tunnel CurrentTunnel
        {
            get { return _Tunnel; }
            set { SetProperty("CurrentTunnel", ref _Tunnel, value); }
        }

        public bool DoActionOnStateUnchanged { get { return _DoActionOnStateUnchanged; } set { _DoActionOnStateUnchanged = value; } }

		//IsValid
		public bool IsValid
		{
			// Both are needed: an empty name or a missing tunnel makes the profile invalid.
			get { return !string.IsNullOrEmpty(Name) && (CurrentTunnel != null); }
		}

		public FortiVpnProfile Clone()
        {
            // The copy also shares the StateChanged subscribers, because the event's delegate
            // field is copied with the rest. The tunnel is then replaced so that the two profiles
            // do not share one Tunnel.
            FortiVpnProfile result = (FortiVpnProfile)this.MemberwiseClone();
            if (CurrentTunnel != null)
                result.CurrentTunnel = CurrentTunnel.Clone();
            return result;
        }
	}
}
