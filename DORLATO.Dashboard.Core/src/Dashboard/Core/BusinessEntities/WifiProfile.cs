/*
 * Wi-Fi profile entity that raises change notifications for ProfileType and ConnectionInfo through
 * NotifyObject.SetProperty. Runtime-only data (interface GUID, vendor, connection info and parent
 * configuration) is kept out of XML. Two profiles are equal when SSID, network type and security
 * flag match, and their profile names either match or are missing on one side.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
	[DebuggerDisplay("Ssid = {Ssid} | Profile {ProfileName}")]
	public class WifiProfile : NotifyObject, IWifiProfile
	{
		#region Properties

		public virtual string ProfileName { get; set; }

		public string Ssid { get; set; }

		public NetworkType NetworkType { get; set; }

		public WifiAuthenticationAlgorithm AuthAlgorithm { get; set; }

		public WifiCipherAlgorithm CipherAlgorithm { get; set; }

		public bool IsSecurityEnabled { get; set; }

		public bool? IsAutoConnect { get; set; }
		[XmlIgnore]
		public System.Guid InterfaceGuid { get; set; }

		private ProfileType _profileType;
		public ProfileType ProfileType
		{
			get { return _profileType; }
			set
			{
				SetProperty("ProfileType", ref _profileType, value, OnProfileTypeChanged);
			}
		}

		public event EventHandler ProfileTypeChanged;

		[XmlIgnore]
		public string Vendor { get; set; }

		private WifiConnectionInfo _connectionInfo;
		[XmlIgnore]
		public WifiConnectionInfo ConnectionInfo
		{
			get { return _connectionInfo; }
			set
			{
				SetProperty("ConnectionInfo", ref _connectionInfo, value, OnConnectionInfoChanged);
			}
		}

		[XmlIgnore]
		public WifiNetworksConfiguration ConnectionParentInfo { get; set; }

		#endregion Properties

		public override bool Equals(System.Object obj)
		{
			// Any object that is not an IWifiProfile becomes null here and compares unequal.
			return Equals(obj as IWifiProfile);
		}

		public bool Equals(IWifiProfile element)
		{
			if (element == null)
				return false;

			if (ReferenceEquals(this, element))
				return true;

			if (element.Ssid != Ssid)
				return false;

			// A null or empty name on either side counts as a match. For example, Ssid "A" with no
			// name equals Ssid "A" named "Home" when type and security agree.
			var hasSameProfileName =
				(string.IsNullOrEmpty(element.ProfileName) ||
				 string.IsNullOrEmpty(ProfileName) ||
				 element.ProfileName == ProfileName
				);

			return
				hasSameProfileName &&
				NetworkType == element.NetworkType &&
				IsSecurityEnabled == element.IsSecurityEnabled;
		}

		public override int GetHashCode()
		{
			// The hash uses only SSID and network type, which Equals always compares. The profile
			// name is left out because equal profiles may differ in name.
			return ((Ssid == null) ? 0 : Ssid.GetHashCode()) + NetworkType.GetHashCode();
		}

		public WifiProfile Clone()
		{
			// This is a shallow copy, so the clone shares the ConnectionInfo and
			// ConnectionParentInfo objects and the current ProfileTypeChanged subscribers.
			return (WifiProfile)MemberwiseClone();
		}

		private void OnProfileTypeChanged(ProfileType value)
		{
			if (ProfileTypeChanged != null)
				ProfileTypeChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Empty hook that subclasses override to react when ConnectionInfo is assigned.
		/// </summary>
		protected virtual void OnConnectionInfoChanged(WifiConnectionInfo value)
		{
		}
	}
}
