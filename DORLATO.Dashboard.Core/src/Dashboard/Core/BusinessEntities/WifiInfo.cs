/*
 * A Wi-Fi network as seen by a scan, with a signal reading and a connection state that can come
 * from a separate WifiConnection. Connected and Disconnected fire when this object's own state is
 * set to those values. Changing RelatedConnection re-announces ConnectionState, because the value
 * read may now come from another object.
 */
using System;
using DORLATO.DashBoard.Core.BusinessEntities.Interfaces;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public partial class WifiInfo : DORLATO.Dashboard.Core.BusinessEntities.WifiProfile
    {
        private string _profileName;
        private ConnectionState _connectionState;
        private WifiConnection _relatedConnection;

        public WifiInfo()
        {
            // Quality starts at -1 against a maximum of 100.
            SignalQuality = new SignalStrength
            {
                Current = -1,
                SignalType = SwitchType.ToWifi,
                Maximum = 100
            };
        }

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        public SignalStrength SignalQuality { get; private set; }

        public override string ProfileName
        {
            get { return _profileName; }
            set { SetProperty("ProfileName", ref _profileName, value); }
        }

        public ConnectionState ConnectionState
        {
            get
            {
                // Follows the linked connection when there is one. WifiConnection links to itself,
                // and in that case the field is read directly to avoid endless recursion.
                if (RelatedConnection == null || ReferenceEquals(RelatedConnection, this))
                {
                    return _connectionState;
                }
                return RelatedConnection.ConnectionState;
            }
            // Writes always go to this object's own field, even while reads follow
            // RelatedConnection.
            set { SetPropertyStruct("ConnectionState", ref _connectionState, value, OnConnectionStateChanged); }
        }

        public virtual WifiConnection RelatedConnection
        {
            get { return _relatedConnection; }
            set { SetProperty("RelatedConnection", ref _relatedConnection, value, OnRelatedConnectionChanged); }
        }

        private void OnConnectionStateChanged(ConnectionState connectionState)
        {
            // Other states raise no event.
            switch (connectionState)
            {
                case ConnectionState.Disconnected:
                    if (Disconnected != null)
                    {
                        Disconnected(this, EventArgs.Empty);
                    }
                    break;
                case ConnectionState.Connected:
                    if (Connected != null)
                    {
                        Connected(this, EventArgs.Empty);
                    }
                    break;
            }
        }

        private void OnRelatedConnectionChanged(WifiConnection connection)
        {
            OnPropertyChanged("ConnectionState");
        }
    }
}
