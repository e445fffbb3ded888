/*
 * Holds one connection profile as a plain set of properties: access point, dial number,
 * credentials, authentication mode, IPv4 and IPv6 addresses, and DNS servers, plus an index and
 * several flag fields. Each property reads and writes only its own private field, with no checks
 * or conversion, so a value comes back exactly as it was stored. The flag-like values IsValid,
 * ApnIsStatic, IpIsStatic, DnsIsStatic and ReadOnly are ints rather than bools, so any integer is
 * accepted. Instances are gathered in ConnectionProfiles.Profiles and carried by
 * ConnectionProfileOperation.Profile.
 */
using System;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class ConnectionProfile
	{
		/// <summary>
		/// On a new instance every int field here starts at 0 and every string field starts at null
		/// until a setter assigns it.
		/// </summary>
		private int index;
		private int isValid;
		private string name;
		private int apnIsStatic;
		private string apnName;
		private string dialupNum;
		private string username;
		/// <summary>
		/// The password is stored and returned as given; this class does no masking or encoding.
		/// </summary>
		private string password;
		private int authMode;
		private int ipIsStatic;
		private string ipAddress;
		private string ipv6Address;
		private int dnsIsStatic;
		private string primaryDns;
		private string primaryIpv6Dns;
		private string secondaryDns;
		private string secondaryIpv6Dns;
		private int readOnly;
		
		/// <summary>
		/// Leaves all fields at their defaults, so callers fill the object through the setters.
		/// </summary>
		public ConnectionProfile()
		{
		}

		public int Index {
			get {
				return this.index;
			}
			set {
				this.index = value;
			}
		}
		
		public int IsValid {
			get {
				return this.isValid;
			}
			set {
				this.isValid = value;
			}
		}
		
		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}
		
		public int ApnIsStatic {
			get {
				return this.apnIsStatic;
			}
			set {
				this.apnIsStatic = value;
			}
		}
		
		public string ApnName {
			get {
				return this.apnName;
			}
			set {
				this.apnName = value;
			}
		}
		
		public string DialupNum {
			get {
				return this.dialupNum;
			}
			set {
				this.dialupNum = value;
			}
		}
		
		public string Username {
			get {
				return this.username;
			}
			set {
				this.username = value;
			}
		}
		
		public string Password {
			get {
				return this.password;
			}
			set {
				this.password = value;
			}
		}
		
		public int AuthMode {
			get {
				return this.authMode;
			}
			set {
				this.authMode = value;
			}
		}
		
		public int IpIsStatic {
			get {
				return this.ipIsStatic;
			}
			set {
				this.ipIsStatic = value;
			}
		}
		
		public string IpAddress {
			get {
				return this.ipAddress;
			}
			set {
				this.ipAddress = value;
			}
		}
		
		public string Ipv6Address {
			get {
				return this.ipv6Address;
			}
			set {
				this.ipv6Address = value;
			}
		}
		
		public int DnsIsStatic {
			get {
				return this.dnsIsStatic;
			}
			set {
				this.dnsIsStatic = value;
			}
		}
		
		public string PrimaryDns {
			get {
				return this.primaryDns;
			}
			set {
				this.primaryDns = value;
			}
		}
		
		public string PrimaryIpv6Dns {
			get {
				return this.primaryIpv6Dns;
			}
			set {
				this.primaryIpv6Dns = value;
			}
		}
		
		public string SecondaryDns {
			get {
				return this.secondaryDns;
			}
			set {
				this.secondaryDns = value;
			}
		}
		
		public string SecondaryIpv6Dns {
			get {
				return this.secondaryIpv6Dns;
			}
			set {
				this.secondaryIpv6Dns = value;
			}
		}
		
		public int ReadOnly {
			get {
				return this.readOnly;
			}
			set {
				this.readOnly = value;
			}
		}
	}
}
