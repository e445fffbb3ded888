/*
 * Represents a live Wi-Fi connection: a WifiInfo that is its own RelatedConnection. It combines
 * the scanned network data with the adapter it runs on, traffic statistics and hotspot login
 * state. AdapterState, MacAddress and CanSurf are derived from AdapterInfo and the WISPr state on
 * each read. Replacing AdapterInfo sets IsRefreshingAdapter to true. Equality extends
 * WifiProfile's with the access point's BSSID.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities.Interfaces;
using DORLATO.Dashboard.Core.Properties;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public class WifiConnection : WifiInfo, INetworkInformation
    {
        private ConnectionStats _currentStats;
        private int _receptionRate;
        private int _transmissionRate;
        private ConnectionState _wisprState;
        private AuthenticationMode _authMode;
        private Adapter _adapterInfo;
        private bool _isSearching;

        public WifiConnection()
        {
            _wisprState = ConnectionState.Unknown;
            // Starts on the shared ConnectionStats.Empty, so CurrentStats should be replaced with
            // a new object rather than modified in place.
            _currentStats = ConnectionStats.Empty;
        }

        public Adapter AdapterInfo
        {
            get { return _adapterInfo; }
            set { SetProperty("AdapterInfo", ref _adapterInfo, value, OnAdapterInfoChanged); }
        }

        public AdapterState AdapterState
        {
            get
            {
                // No adapter counts as InvalidIp, so CanSurf stays false until one is set unless
                // the hotspot login succeeded.
                if (AdapterInfo == null)
                {
                    return AdapterState.InvalidIp;
                }
                return AdapterInfo.State;
            }
        }

        public bool IsRefreshingAdapter
        {
            get { return _isSearching; }
            set { SetPropertyStruct("IsRefreshingAdapter", ref _isSearching, value); }
        }

        public byte[] MacAddress
        {
            get
            {
                if (AdapterInfo == null)
                {
                    return null;
                }
                return AdapterInfo.MacAddress;
            }
        }

        public byte[] Bssid { get; set; }

        public string Name
        {
            // Reads the SSID of RelatedWifiInfo when one is set, but the setter always writes this
            // object's own Ssid, so a value that was set may differ from what the getter returns.
            get
            {
                if (RelatedWifiInfo == null)
                {
                    return Ssid;
                }
                return RelatedWifiInfo.Ssid;
            }
            set { Ssid = value; }
        }

        public AuthenticationMode AuthMode
        {
            get { return _authMode; }
            set { SetPropertyStruct("AuthMode", ref _authMode, value); }
        }

        public int ReceptionRate
        {
            get { return _receptionRate; }
            set { SetPropertyStruct("ReceptionRate", ref _receptionRate, value); }
        }

        public int TransmissionRate
        {
            get { return _transmissionRate; }
            set { SetPropertyStruct("TransmissionRate", ref _transmissionRate, value); }
        }

        public string InterfaceName { get; set; }

        public INetworkInformation NetworkInformation
        {
            get { return this; }
        }

        /// <summary>
        /// Returning this makes WifiInfo.ConnectionState read this object's own field instead of
        /// following another connection. Assignments are ignored.
        /// </summary>
        public override WifiConnection RelatedConnection
        {
            get { return this; }
            set { }
        }

        public WifiInfo RelatedWifiInfo { get; set; }

        public ConnectionStats CurrentStats
        {
            get { return _currentStats; }
            set { SetProperty("CurrentStats", ref _currentStats, value); }
        }

        public ConnectionState WisprState
        {
            get
            {
                return _wisprState;
            }
            set
            {
                SetPropertyStruct("WisprState", ref _wisprState, value);
            }
        }

        /// <summary>
        /// The hotspot (WISPr) login state under the name the newer services use: the same value
        /// as WisprState.
        /// </summary>
        public ConnectionState AuthenticationState
        {
            get { return WisprState; }
            set
            {
                // WisprState raises its own notification; this adds one under the second name so
                // bindings to either name are updated.
                WisprState = value;
                OnPropertyChanged("AuthenticationState");
            }
        }

        public bool IsCorporateBox
        {
            get
            {
                if (Bssid == null)
                {
                    return false;
                }
                // Each configured entry is a MAC prefix matched against the start of Bssid, so a
                // three-byte entry matches any BSSID that begins with those three bytes. Entries
                // longer than Bssid are skipped.
                foreach (byte[] values in Settings.Default.CorporateBoxesMacs)
                {
                    if (values.Length <= Bssid.Length)
                    {
                        int i = 0;
                        for (; i < values.Length; i++)
                        {
                            if (values[i] != Bssid[i])
                            {
                                break;
                            }
                        }
                        // i reaches values.Length only when no byte differed.
                        if (i == values.Length)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public bool CanSurf
        {
            get
            {
                // A completed hotspot login is enough on its own. Otherwise the adapter must have
                // a gateway and the network must not be a corporate profile.
                return (AdapterState == AdapterState.Internet && ProfileType != ProfileType.Corporate)
                    || (WisprState == ConnectionState.Authenticated);
            }
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            WifiConnection connection = obj as WifiConnection;
            // Base equality (SSID, network type, name) must hold and the BSSIDs must match byte
            // for byte, so the same SSID seen through two access points gives two unequal
            // connections.
            return connection != null && ArrayEquals(connection.Bssid, Bssid);
        }

        public override int GetHashCode()
        {
            // Keeping the base hash stays consistent, because connections equal here are also
            // equal in the base.
            return base.GetHashCode();
        }

        private static bool ArrayEquals(byte[] bytes1, byte[] bytes2)
        {
            // The same reference, including both null, is equal; one null or differing lengths is
            // not.
            if (bytes1 == bytes2)
            {
                return true;
            }
            if (bytes1 != null && bytes2 != null && bytes1.Length == bytes2.Length)
            {
                for (int i = 0; i < bytes1.Length; i++)
                {
                    if (bytes1[i] != bytes2[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        private void OnAdapterInfoChanged(Adapter value)
        {
            // Nothing in this class clears the flag once it is set here.
            IsRefreshingAdapter = true;
        }
    }
}
