/*
 * Holds what adapter selection learns about one network adapter: its interface index, its IP
 * properties and the IPv4 and IPv6 gateways chosen for it.
 */
using System.Net;
using System.Net.NetworkInformation;
namespace DORLATO.Dashboard.Service.Router.BusinessEntities
{
	internal class AdapterInfo
	{
		public int InterfaceIndex { get; set; }

		public NetworkInterface NetworkInterface { get; set; }

		public IPInterfaceProperties IPProperties { get; set; }

		public IPAddress GatewayV4 { get; set; }

		public IPAddress GatewayV6 { get; set; }
	}
}
