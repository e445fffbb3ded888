/*
 * Holds one network adapter's index, identity, addresses and routing metric, and derives from them
 * whether the adapter has no usable address, only a local network, or a route beyond it. Addresses
 * are kept as 32-bit integers. Setting Gateway, Ip or IpMask refreshes the matching IPAddress view
 * through a change handler, which then raises property notifications and the StateChanged event so
 * listeners can re-read State. Equality and hashing use only Index, so two snapshots of the same
 * adapter compare equal whatever their addresses.
 */
using System;
using System.Globalization;
using System.Net;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    [Serializable]
    public partial class Adapter : NotifyObject
    {
        private int _gateway;
        private int _ip;
        private int _gatewayMask;
        private int _ipMask;
        private int _metric;
        /// <summary>
        /// Backing delegate for StateChanged, replaced atomically by the event accessors rather
        /// than under a lock.
        /// </summary>
        private EventHandler _stateChanged;

        public int Index { get; set; }

        public Guid Name { get; set; }

        public string FriendlyName { get; set; }

        public int Gateway
        {
            get { return _gateway; }
            set
            {
                SetPropertyStruct("Gateway", ref _gateway, value, GatewayChanged);
            }
        }

        /// <summary>
        /// Change handler passed to SetPropertyStruct for Gateway. GatewayAddress has no notifying
        /// setter of its own, so its notification is raised here. State depends on Gateway, so
        /// StateChanged follows.
        /// </summary>
        private void GatewayChanged(int value)
        {
            GatewayAddress = newIp(value);
            OnPropertyChanged("GatewayAddress");
            OnStateChanged();
        }

        public IPAddress GatewayAddress
        {
            get;
            private set;
        }

        public int GatewayMask
        {
            get
            {
                return _gatewayMask;
            }
            set
            {
                // Zero is stored as -1, so a cleared mask reads as all bits set, and ToString
                // shows it as 255.255.255.255.
                _gatewayMask = value == 0 ? -1 : value;
            }
        }

        public IPAddress IPAddress
        {
            get;
            set;
        }

        public int Ip
        {
            get { return _ip; }
            set
            {
                SetPropertyStruct<int>("Ip", ref _ip, value, IPChanged);
            }
        }

        private void IPChanged(int value)
        {
            IPAddress = newIp(value);
            OnPropertyChanged("IPAddress");
            OnStateChanged();
        }

        public int IpMask
        {
            get { return _ipMask; }
            set
            {
                SetPropertyStruct("IpMask", ref _ipMask, value, IpMaskChanged);
            }
        }

        private void IpMaskChanged(int value)
        {
            MaskAddress = newIp(value);
            OnPropertyChanged("MaskAddress");
            OnStateChanged();
        }

        public bool IsDhcpEnabled { get; set; }

        public byte[] MacAddress { get; set; }

        public IPAddress MaskAddress
        {
            get;
            private set;
        }

        public int Metric
        {
            get { return _metric; }
            set
            {
                // Any zero or negative metric becomes 1, so Clear leaves Metric at 1, not 0.
                if (value <= 0)
                {
                    _metric = 1;
                    return;
                }
                _metric = value;
            }
        }

        public AdapterState State
        {
            get
            {
                // The tests run in order, so a zero Index, Ip or IpMask outranks a missing
                // gateway: with Ip set, IpMask 0 and Gateway set, State is still InvalidIp.
                if (Index == 0 || Ip == 0 || IpMask == 0)
                {
                    return AdapterState.InvalidIp;
                }
                else if (Gateway == 0)
                {
                    return AdapterState.Local;
                }
                return AdapterState.Internet;
            }
        }

        public event EventHandler StateChanged
        {
            add
            {
                // Reads the delegate, builds the combined one, and swaps it in only if no other
                // thread changed the field meanwhile; otherwise it retries with the value
                // CompareExchange returned.
                EventHandler eventHandler = _stateChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _stateChanged, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                EventHandler eventHandler = _stateChanged;
                EventHandler eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref _stateChanged, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Goes through the property setters, so the Gateway, Ip and IpMask change handlers can
        /// refresh their address views, while the GatewayMask and Metric setters turn the zeros
        /// into -1 and 1.
        /// </summary>
        public void Clear()
        {
            FriendlyName = string.Empty;
            Gateway = 0;
            GatewayMask = 0;
            Index = 0;
            Ip = 0;
            IpMask = 0;
            MacAddress = null;
            Metric = 0;
            Name = Guid.Empty;
        }

        public override bool Equals(object obj)
        {
            Adapter adapter = obj as Adapter;
            if (adapter == null)
            {
                return false;
            }
            // Only Index decides equality, matching GetHashCode.
            return Index == adapter.Index;
        }

        public override int GetHashCode()
        {
            return Index;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                "Name = {0}, Gateway = {1}, Mask = {2}, Ip = {3}", new object[]
                {
                    FriendlyName,
                    newIp(Gateway),
                    newIp(GatewayMask),
                    newIp(Ip)
                });
        }

        private static IPAddress newIp(int value)
        {
            // The uint cast stops sign extension: -1 becomes 4294967295 rather than -1, which
            // IPAddress(long) would reject as out of range. IPAddress reads the lowest byte as the
            // first octet, so 0x0100007F gives 127.0.0.1.
            return new IPAddress((long)(uint)value);
        }

        private void OnStateChanged()
        {
            // State is computed rather than stored, so it is announced here whenever one of its
            // inputs changes.
            OnPropertyChanged("State");
            if (_stateChanged != null)
            {
                _stateChanged(this, EventArgs.Empty);
            }
        }

    }
}
