/*
 * Holds the IP, DNS and WINS address strings with change notification. Each setter hands
 * SetProperty a handler that records whether the new text parses as an address and updates the
 * "specific" flags. Null or empty text counts as valid. IsValid is true only while all three
 * addresses are valid.
 */
using System.Net;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class Networking : NotifyObject
    {
        private string _ipAddress;
        private string _dnsIpAddress;
        private string _winsIpAddress;

        public bool IsValid
        {
            get
            {
                return IsIpAddressValid && IsDnsIpAddressValid && IsWinsIpAddressValid;
            }
        }

        [XmlIgnore]
        protected  bool IsIpAddressValid { get; private set; }
        [XmlIgnore]
        protected bool IsDnsIpAddressValid { get; private set; }
        [XmlIgnore]
        protected bool IsWinsIpAddressValid { get;  private set; }

        public  bool IsSpecificIpAddr { get; set; }
        public  bool IsSpecificNameServers { get; set; }

        public string IpAddress
        {
            get
            {
                return _ipAddress;
            }
            set
            {
                SetProperty("IpAddress", ref _ipAddress, value, OnIpAddressChanged);
            }
        }

        public string DnsIpAddress
        {
            get
            {
                return _dnsIpAddress;
            }
            set
            {
                SetProperty("DnsIpAddress", ref _dnsIpAddress, value, OnDnsIpAddressChanged);
            }
        }

        public string WinsIpAddress
        {
            get
            {
                return _winsIpAddress;
            }
            set
            {
                SetProperty("WinsIpAddress", ref _winsIpAddress, value, OnWinsIpAddressChanged);
            }
        }

        /// <summary>
        /// Starts as valid because unset, null addresses count as valid.
        /// </summary>
        public Networking()
        {
            IsIpAddressValid = true;
            IsDnsIpAddressValid = true;
            IsWinsIpAddressValid = true;
        }

        /// <summary>
        /// Setting a non-empty IP turns on both flags, and clearing it turns both off, whatever the
        /// DNS and WINS values are.
        /// </summary>
        private  void OnIpAddressChanged(string ipAddress)
        {
            IsIpAddressValid = IsValidIp(ipAddress);
            var mustEnable = !string.IsNullOrEmpty(ipAddress);

            IsSpecificIpAddr = mustEnable;
            IsSpecificNameServers = mustEnable;
        }

        private  void OnDnsIpAddressChanged(string ipAddress)
        {
            IsDnsIpAddressValid = IsValidIp(ipAddress);
            // The DNS and WINS handlers write the same flag, so whichever was set last decides
            // IsSpecificNameServers.
            IsSpecificNameServers = !string.IsNullOrEmpty(ipAddress);
        }

        private  void OnWinsIpAddressChanged(string ipAddress)
        {
            IsWinsIpAddressValid = IsValidIp(ipAddress);
            IsSpecificNameServers = !string.IsNullOrEmpty(ipAddress);
        }

        /// <summary>
        /// IPAddress.TryParse accepts both IPv4 and IPv6, and also short numeric forms such as "1".
        /// </summary>
        private bool IsValidIp(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                return true;
            }
            IPAddress addr;
            return IPAddress.TryParse(ipAddress, out addr);
        }
    }
}
