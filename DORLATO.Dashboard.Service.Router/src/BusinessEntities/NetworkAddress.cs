/*
 * Describes an IP network as a gateway address plus a mask, and tests whether an address lies in
 * it. For XML the addresses are written as strings: a null address is written as an empty string,
 * and an empty string reads back as null.
 */
using System;
using System.Net;
using System.Xml.Serialization;
using System.ComponentModel;
namespace DORLATO.Dashboard.Service.Router.BusinessEntities
{
	public class NetworkAddress
	{
		[XmlIgnore]
		public IPAddress Gateway {get; set;}

		[XmlIgnore]
        public IPAddress Mask {get; set;}

		[Browsable(false)]
		[XmlElement("Gateway")]
		public string GatewayStr
		{
			get { return System.Convert.ToString(Gateway); }
			// Null or empty text clears Gateway. Any other text that is not a valid address makes
			// IPAddress.Parse throw.
			set
			{
				if (String.IsNullOrEmpty(value))
				{
					Gateway = null;
					return;
				}
				Gateway = IPAddress.Parse(value);
			}
		}

		[Browsable(false)]
		[XmlElement("Mask")]
		public string MaskStr
		{
			get { return System.Convert.ToString(Mask); }
			set
			{
                if (String.IsNullOrEmpty(value))
                {
                    Mask = null;
                    return;
                }
                Mask = IPAddress.Parse(value);
            }
		}

		public bool IsMatch(IPAddress ip)
		{
			if (ip == null || Gateway == null || Mask == null) return false;
			byte[] addr = ip.GetAddressBytes();
			byte[] gtwy = Gateway.GetAddressBytes();
			byte[] mask = Mask.GetAddressBytes();
			if (addr.Length != gtwy.Length || addr.Length != mask.Length) return false;
			for (int i = 0; i < addr.Length; i++)
			{
				int addrbyte = addr[i] & mask[i];
				int gtwybyte = gtwy[i] & mask[i];
				if (addrbyte != gtwybyte) return false;
			}
			return true;
		}
	}
}
