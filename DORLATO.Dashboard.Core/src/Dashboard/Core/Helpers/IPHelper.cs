/*
 * Decides whether an address or host name lies in private or link-local space. A host counts only
 * when every address it resolves to does.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace DORLATO.Dashboard.Core.Helpers
{
    public static class IPHelper
    {
        public static bool IsPrivateAddress(IPAddress addr)
        {
            if (addr.AddressFamily == AddressFamily.InterNetworkV6)
            {
                // IPv6 addresses are judged only by their link-local and site-local flags; the
                // byte checks below apply to IPv4.
                return addr.IsIPv6LinkLocal || addr.IsIPv6SiteLocal;
            }

            byte[] octets = addr.GetAddressBytes();
            byte first = octets[0];
            byte second = octets[1];

            // The mask keeps the high four bits of the second byte, so 172.16 to 172.31 match. For
            // 172.31, 31 & 0xf0 gives 16 and matches; for 172.32 it gives 32 and does not.
            return
                // For Internet Protocol Version 4 (IPv4) addresses, the private address blocks are:
                // 10.0.0.0/8
                first == 10
                ||
                // 172.16.0.0/12
                (first == 172 && (second & 0xf0) == 16)
                ||
                // 192.168.0.0/16
                (first == 192 && second == 168)
                ||
                //169.254.0.0/16
                (first == 169 && second == 254)
                ;
        }

        public static bool IsPrivateHost(string host)
        {
            // A literal address is parsed without a DNS query. If the lookup returns no addresses,
            // the loop never runs and the host counts as private.
            IPAddress[] addrs = GetAddresses(host);
            foreach (IPAddress addr in addrs)
            {
                // All adresses of an host should be private
                if (!IsPrivateAddress(addr))
                {
                    return false;
                }
            }

            // We found only private addresses
            return true;
        }

        public static IPAddress[] GetAddresses(string host)
        {
            // An address literal needs no lookup
            IPAddress address;
            if (IPAddress.TryParse(host, out address))
            {
                return new IPAddress[] { address };
            }
            return Dns.GetHostAddresses(host);
        }
    }
}
