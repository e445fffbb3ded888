/*
 * Holds a Forti VPN profile's name, connection state and current tunnel, with property
 * notifications from the NotifyObject base and a separate StateChanged event tied to State.
 * Cloning gives a copy cut off from the original's subscribers and holding its own Tunnel, and
 * validity needs a name and a tunnel.
 */
namespace DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities
{
    using System;
    using System.Xml.Serialization;
    using Core.BusinessEntities;
    using Core.Common;
    using Core.Interfaces;

    public class FortiVpnProfile : NotifyObject, IVpnProfile
    {
        private string _name;
        private Tunnel _currentTunnel;
        private ConnectionState _state = ConnectionState.Disconnected;

        public event EventHandler StateChanged;

        public ConnectionState State
        {
            get { return _state; }
            set 
            { 
                // OnStateChanged is handed to SetProperty as a callback, which is how StateChanged
                // gets raised; the state argument it receives is unused.
                SetProperty("State", ref _state, value, OnStateChanged);
            }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        public Tunnel CurrentTunnel { 
            get
            {
                return _currentTunnel; 
            }
            set
            {
                SetProperty("CurrentTunnel", ref _currentTunnel, value);
            }
        }

        [XmlIgnore]
        public IVpnClient VpnClient { get; set; }

        [XmlIgnore]
        public DeviceInfo Device
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        public string Gateway
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// For example, a profile named "Office" whose CurrentTunnel is still null is invalid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return !string.IsNullOrEmpty(Name) && CurrentTunnel != null;
            }
        }

        IVpnProfile ICloneable<IVpnProfile>.Clone()
        {
            var clone = (FortiVpnProfile) MemberwiseClone();
            // MemberwiseClone copies the event's delegate field, so without clearing it and the
            // property-changed handlers, the clone would notify the original's subscribers.
            clone.StateChanged = null;
            clone.ClearPropertyChangedHandlers();

            // The tunnel is replaced after the handlers are cleared and is copied, so edits to the
            // clone's tunnel leave the original's alone.
            if (CurrentTunnel != null)
            {
                clone.CurrentTunnel = CurrentTunnel.Clone();
            }

            return clone;
        }

        private void OnStateChanged(ConnectionState state)
        {
            if (StateChanged != null)
            {
                StateChanged(this, EventArgs.Empty);
            }
        }
    }
}
