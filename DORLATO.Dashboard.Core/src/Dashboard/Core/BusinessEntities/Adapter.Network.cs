using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    /// <summary>
    /// What the adapter is on the system side: its identifier, kind and network interface, and
    /// the connection state its addresses give.
    /// </summary>
    public partial class Adapter
    {
        [NonSerialized]
        private NetworkInterface _networkInterface;

        /// <summary>
        /// The adapter's identifier (the interface GUID); the same value as Name.
        /// </summary>
        [XmlIgnore]
        public Guid Id
        {
            get { return Name; }
            set { Name = value; }
        }

        public NetworkInterfaceType Type { get; set; }

        /// <summary>
        /// The system's network interface for this adapter; null until one is bound.
        /// </summary>
        [XmlIgnore]
        public NetworkInterface NetworkInterface
        {
            get { return _networkInterface; }
            set { _networkInterface = value; }
        }

        /// <summary>
        /// The interface's current IP configuration; null without an interface.
        /// </summary>
        [XmlIgnore]
        public IPInterfaceProperties IPProperties
        {
            get { return _networkInterface == null ? null : _networkInterface.GetIPProperties(); }
        }

        /// <summary>
        /// Unknown without an interface.
        /// </summary>
        [XmlIgnore]
        public OperationalStatus OperationalStatus
        {
            get { return _networkInterface == null ? OperationalStatus.Unknown : _networkInterface.OperationalStatus; }
        }

        public IPAddress IPv6Address { get; set; }

        /// <summary>
        /// The interface identifier as Windows writes it, the GUID in braces:
        /// "{4D36E972-E325-11CE-BFC1-08002BE10318}".
        /// </summary>
        [XmlIgnore]
        public string InterfaceId
        {
            get { return Name.ToString("B").ToUpperInvariant(); }
        }

        /// <summary>
        /// Plug and Play instance id of the adapter's device ("USB\VID_..."); null when unknown.
        /// </summary>
        public string PnpInstanceId { get; set; }

        /// <summary>
        /// Disconnected while the adapter has no valid address (State InvalidIp), Connected
        /// otherwise, whether it reaches only the local network or the internet.
        /// </summary>
        public ConnectionState GetConnectionState()
        {
            return State == AdapterState.InvalidIp ? ConnectionState.Disconnected : ConnectionState.Connected;
        }
    }
}
