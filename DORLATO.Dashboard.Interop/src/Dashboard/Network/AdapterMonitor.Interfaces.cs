using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DORLATO.DashBoard.Core.BusinessEntities;
using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;

namespace DORLATO.Dashboard.Interop
{
    internal partial class AdapterMonitor
    {
        /// <summary>
        /// Re-reads the adapters, which also binds the RAS, Wi-Fi and NDIS adapters to their
        /// interfaces, then raises AddressChanged.
        /// </summary>
        protected void OnAdaptersChanged(EventArgs e)
        {
            this.RefreshAdapters();
            EventHandler handlers = this._eventAddressChanged;
            if (handlers != null)
            {
                handlers(this, e);
            }
        }

        private void OnAddressChanged(object sender, EventArgs e)
        {
            this.OnAdaptersChanged(e);
        }

        /// <summary>
        /// One adapter per IPv4 interface other than loopback, keyed by its interface index. An
        /// interface that the RAS, Wi-Fi or NDIS adapter names is given as that adapter object,
        /// filled in place; one of these that names no interface loses its index and addresses but
        /// keeps its name, so it binds again when its interface appears.
        /// </summary>
        private ICollection<KeyValuePair<int, Adapter>> GetAllAdapters()
        {
            Dictionary<int, Adapter> adapters = new Dictionary<int, Adapter>();
            List<Adapter> roles = new List<Adapter>();
            roles.Add(this.RasAdapter);
            roles.Add(this.WifiAdapter);
            roles.Add(this.NdisAdapter);
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                int index;
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback || !AdapterMonitor.TryGetIPv4Index(networkInterface, out index) || adapters.ContainsKey(index))
                {
                    continue;
                }
                Adapter adapter = null;
                foreach (Adapter role in roles)
                {
                    if (AdapterMonitor.Names(role, networkInterface))
                    {
                        adapter = role;
                        break;
                    }
                }
                if (adapter != null)
                {
                    // By reference: Adapter.Equals compares indexes, and every unbound role has index 0.
                    roles.RemoveAll(role => object.ReferenceEquals(role, adapter));
                }
                else
                {
                    adapter = new Adapter();
                }
                AdapterMonitor.Fill(adapter, networkInterface, index);
                adapters.Add(index, adapter);
            }
            foreach (Adapter role in roles)
            {
                AdapterMonitor.Unbind(role);
            }
            return new List<KeyValuePair<int, Adapter>>(adapters);
        }

        /// <summary>
        /// Copies a fresh reading into the adapter already listed under the same index.
        /// </summary>
        private void UpdateAdapter(Adapter element, Adapter newValue)
        {
            if (object.ReferenceEquals(element, newValue))
            {
                return;
            }
            element.Id = newValue.Id;
            element.FriendlyName = newValue.FriendlyName;
            element.Type = newValue.Type;
            element.NetworkInterface = newValue.NetworkInterface;
            element.Ip = newValue.Ip;
            element.IpMask = newValue.IpMask;
            element.IPv6Address = newValue.IPv6Address;
            element.Gateway = newValue.Gateway;
            element.IsDhcpEnabled = newValue.IsDhcpEnabled;
            element.MacAddress = newValue.MacAddress;
            element.Metric = newValue.Metric;
        }

        /// <summary>
        /// An adapter names an interface by its id, or by a name equal to the interface's name
        /// (a RAS entry) or description (a Wi-Fi or NDIS device), ignoring case. A cleared adapter
        /// names none.
        /// </summary>
        internal static bool Names(Adapter adapter, NetworkInterface networkInterface)
        {
            if (adapter.Id != Guid.Empty && adapter.Id == AdapterMonitor.ParseId(networkInterface.Id))
            {
                return true;
            }
            return !string.IsNullOrEmpty(adapter.FriendlyName)
                && (string.Equals(adapter.FriendlyName, networkInterface.Name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(adapter.FriendlyName, networkInterface.Description, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Windows gives interface ids as GUID strings; an id that is not one gives Guid.Empty.
        /// </summary>
        private static Guid ParseId(string id)
        {
            Guid parsed;
            return Guid.TryParse(id, out parsed) ? parsed : Guid.Empty;
        }

        private static bool TryGetIPv4Index(NetworkInterface networkInterface, out int index)
        {
            index = 0;
            if (!networkInterface.Supports(NetworkInterfaceComponent.IPv4))
            {
                return false;
            }
            IPv4InterfaceProperties properties = networkInterface.GetIPProperties().GetIPv4Properties();
            if (properties == null)
            {
                return false;
            }
            index = properties.Index;
            return index != 0;
        }

        /// <summary>
        /// Addresses are packed as IPAddress.Address packs them (network byte order). A named
        /// adapter keeps its name; others take the interface's.
        /// </summary>
        private static void Fill(Adapter adapter, NetworkInterface networkInterface, int index)
        {
            IPInterfaceProperties properties = networkInterface.GetIPProperties();
            adapter.Index = index;
            Guid id = AdapterMonitor.ParseId(networkInterface.Id);
            if (id != Guid.Empty)
            {
                adapter.Id = id;
            }
            if (string.IsNullOrEmpty(adapter.FriendlyName))
            {
                adapter.FriendlyName = networkInterface.Name;
            }
            adapter.Type = networkInterface.NetworkInterfaceType;
            adapter.NetworkInterface = networkInterface;
            adapter.MacAddress = networkInterface.GetPhysicalAddress().GetAddressBytes();
            int ip = 0;
            int mask = 0;
            IPAddress ipv6 = null;
            foreach (UnicastIPAddressInformation unicast in properties.UnicastAddresses)
            {
                if (unicast.Address.AddressFamily == AddressFamily.InterNetwork && ip == 0)
                {
                    ip = (int)unicast.Address.Address;
                    mask = unicast.IPv4Mask != null ? (int)unicast.IPv4Mask.Address : 0;
                }
                else if (unicast.Address.AddressFamily == AddressFamily.InterNetworkV6 && ipv6 == null)
                {
                    ipv6 = unicast.Address;
                }
            }
            int gateway = 0;
            foreach (GatewayIPAddressInformation gatewayAddress in properties.GatewayAddresses)
            {
                if (gatewayAddress.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.Any.Equals(gatewayAddress.Address))
                {
                    gateway = (int)gatewayAddress.Address.Address;
                    break;
                }
            }
            adapter.Ip = ip;
            adapter.IpMask = mask;
            adapter.IPv6Address = ipv6;
            adapter.Gateway = gateway;
            IPv4InterfaceProperties ipv4 = properties.GetIPv4Properties();
            adapter.IsDhcpEnabled = ipv4 != null && ipv4.IsDhcpEnabled;
            adapter.Metric = AdapterMonitor.ReadInterfaceMetric(index);
        }

        /// <summary>
        /// The IPv4 interface metric, which Windows (from Vista on) adds to each route's own; 0
        /// where it cannot be read, which Adapter stores as 1.
        /// </summary>
        private static int ReadInterfaceMetric(int index)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major < 6)
            {
                return 0;
            }
            NativeInterfaceRow row = new NativeInterfaceRow();
            row.Family = AddressFamilyKind.InterNetwork;
            row.InterfaceIndex = index;
            return NativeIpHelper.GetIpInterfaceEntry(ref row) == 0 ? row.Metric : 0;
        }

        private static void Unbind(Adapter adapter)
        {
            adapter.Index = 0;
            adapter.Ip = 0;
            adapter.IpMask = 0;
            adapter.IPv6Address = null;
            adapter.Gateway = 0;
            adapter.NetworkInterface = null;
        }

        private sealed partial class AdapterSearch
        {
            /// <summary>
            /// The first adapter whose interface the adapter name names (by interface name or
            /// physical address), or else whose interface description is the device's friendly
            /// name or description; null when none is.
            /// </summary>
            public Adapter Find()
            {
                foreach (Adapter adapter in this.owner.AllAdapters.Values)
                {
                    NetworkInterface networkInterface = adapter.NetworkInterface;
                    if (networkInterface == null)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(this.adapterName))
                    {
                        if (string.Equals(this.adapterName, networkInterface.Name, StringComparison.OrdinalIgnoreCase)
                            || AdapterSearch.SameAddress(this.adapterName, adapter.MacAddress))
                        {
                            return adapter;
                        }
                    }
                    else if (this.deviceInfo != null
                        && (string.Equals(this.deviceInfo.FriendlyName, networkInterface.Description, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(this.deviceInfo.Description, networkInterface.Description, StringComparison.OrdinalIgnoreCase)))
                    {
                        return adapter;
                    }
                }
                return null;
            }

            /// <summary>
            /// Compares a physical address written in hexadecimal, with or without '-' or ':'
            /// separators and in any case, to the address bytes.
            /// </summary>
            internal static bool SameAddress(string text, byte[] address)
            {
                if (address == null || address.Length == 0)
                {
                    return false;
                }
                string digits = text.Replace("-", string.Empty).Replace(":", string.Empty);
                return string.Equals(digits, BitConverter.ToString(address).Replace("-", string.Empty), StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
