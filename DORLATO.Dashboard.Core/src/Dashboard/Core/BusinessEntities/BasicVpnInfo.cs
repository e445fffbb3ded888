using System;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// What every VPN profile keeps: its name, and the network adapter the VPN software brings up
    /// when it is connected. The connection state is read from that adapter: Connected while it
    /// is up, Disconnected otherwise. Without an adapter device the state is not tracked and stays
    /// as it was last set.
    /// </summary>
    public class BasicVpnInfo : NotifyObject
    {
        private string _name;
        private DeviceInfo _device;
        private ConnectionState _state = ConnectionState.Disconnected;

        /// <summary>
        /// Id of the network interface found for Device by the last UpdateAdapter; null when none.
        /// </summary>
        private string _interfaceId;

        public event EventHandler StateChanged;

        public string Name
        {
            get { return _name; }
            set { SetProperty("Name", ref _name, value); }
        }

        /// <summary>
        /// The VPN software's network adapter, as a device; null when the profile is not linked to
        /// one.
        /// </summary>
        public DeviceInfo Device
        {
            get { return _device; }
            set { SetProperty("Device", ref _device, value); }
        }

        /// <summary>
        /// The name of the adapter's network connection, when the VPN software gives it one. It is
        /// tried before the device's names when the adapter is looked for.
        /// </summary>
        public string AdapterName { get; set; }

        /// <summary>
        /// Whether the VPN is disconnected by itself when a connection attempt leaves the state
        /// unchanged.
        /// </summary>
        public bool AutoDisconnectOnStateUnchanged { get; set; }

        [XmlIgnore]
        public ConnectionState State
        {
            get { return _state; }
            set { SetProperty("State", ref _state, value, OnStateChanged); }
        }

        /// <summary>
        /// A basic profile only needs a name.
        /// </summary>
        [XmlIgnore]
        public virtual bool IsValid
        {
            get { return !string.IsNullOrEmpty(Name); }
        }

        /// <summary>
        /// A copy of the same type. The copy has no listeners, so changing it never notifies the
        /// listeners of the original.
        /// </summary>
        public virtual BasicVpnInfo Clone()
        {
            BasicVpnInfo clone = (BasicVpnInfo)MemberwiseClone();
            clone.ClearPropertyChangedHandlers();
            clone.StateChanged = null;
            return clone;
        }

        /// <summary>
        /// Looks for the network interface of Device among the machine's interfaces, then reads
        /// the state from it. An interface matches when its connection name or description is
        /// AdapterName, or when its description is the device's friendly name or description
        /// (letter case ignored).
        /// </summary>
        public void UpdateAdapter()
        {
            NetworkInterface found = null;
            if (Device != null)
            {
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (Matches(networkInterface))
                    {
                        found = networkInterface;
                        break;
                    }
                }
            }

            _interfaceId = found == null ? null : found.Id;
            UpdateState(found);
        }

        /// <summary>
        /// Reads the state again from the interface found by the last UpdateAdapter.
        /// </summary>
        public void UpdateState()
        {
            NetworkInterface found = null;
            if (Device != null && _interfaceId != null)
            {
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.Id == _interfaceId)
                    {
                        found = networkInterface;
                        break;
                    }
                }
            }

            UpdateState(found);
        }

        private void UpdateState(NetworkInterface networkInterface)
        {
            if (Device == null)
            {
                return;
            }

            if (networkInterface != null && networkInterface.OperationalStatus == OperationalStatus.Up)
            {
                State = ConnectionState.Connected;
            }
            else
            {
                State = ConnectionState.Disconnected;
            }
        }

        private bool Matches(NetworkInterface networkInterface)
        {
            if (!string.IsNullOrEmpty(AdapterName)
                && (SameName(networkInterface.Name, AdapterName) || SameName(networkInterface.Description, AdapterName)))
            {
                return true;
            }

            return SameName(networkInterface.Description, Device.FriendlyName)
                || SameName(networkInterface.Description, Device.Description);
        }

        private static bool SameName(string first, string second)
        {
            return !string.IsNullOrEmpty(first)
                && !string.IsNullOrEmpty(second)
                && string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        private void OnStateChanged(ConnectionState value)
        {
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
