using NotifyObject = DORLATO.Dashboard.Core.BusinessEntities.NotifyObject;

namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using DORLATO.DashBoard.Core.BusinessEntities.Interfaces;

    /// <summary>
    /// Provides information about connectivity.
    /// </summary>
    public class RasNetworkInformation : NotifyObject, INetworkInformation
    {
        #region Private fields

        /// <summary>
        /// Gets or sets a value indicating the current network name.
        /// </summary>
        private string _name;

        /// <summary>
        /// A value indicating whether the current network is roaming or not.
        /// </summary>
        private bool _isRoaming;

        /// <summary>
        /// Indicates whether the current dashboard is on network of other operator on the other country or not.
        /// </summary>
        private bool _isAbroad;

        /// <summary>
        /// Gets or sets a value (RegistrationState) indicating the registration state of the current dashboard on the network.
        /// </summary>
        private RegistrationState _registrationState;

        /// <summary>
        /// Gets or sets a value indicating the access technology used to access to the network connection.
        /// </summary>
        private AccessTechnology _accessTechnology;

        /// <summary>
        /// Gets or sets a value (CountryCode) indicating the country code of the current network.
        /// </summary>
        private int _countryCode;

        /// <summary>
        /// Gets or sets a value (OperatorCode) indicating the operator code of the current network.
        /// </summary>
        private int _operatorCode;

        /// <summary>
        /// Registration mode
        /// </summary>
        private SwitcherMode _registrationMode;
        #endregion

        /// <summary>
        /// Gets empty instance.
        /// </summary>
        public static RasNetworkInformation Empty { get; private set; }

        #region ctor
        /// <summary>
        /// Initializes static members of the "RasNetworkInformation" class.
        /// </summary>
        static RasNetworkInformation() 
        {
            // Empty is a shared mutable instance, so any setter called on it changes it for every
            // user.
            Empty = new RasNetworkInformation();
        }

        /// <summary>
        /// Initializes a new instance of the "RasNetworkInformation" class.
        /// </summary>
        public RasNetworkInformation()
        {
            // The signal object is created once and then only mutated, so bindings to
            // SignalQuality stay attached; -1 means no reading, on a scale up to 5.
            this.SignalQuality = new SignalStrength
            {
                Current = -1,
                SignalType = SwitchType.To3G,
                Maximum = 5
            };

            // Clear runs after SignalQuality is set, because it writes SignalQuality.Current.
            this.Clear();
        }
        #endregion

        /// <summary>
        /// Gets a signal strength.
        /// </summary>
        public SignalStrength SignalQuality { get; private set; }

        /// <summary>
        /// Gets or sets registration mode.
        /// </summary>
        public SwitcherMode RegistrationMode 
        {
            get
            {
                return this._registrationMode;
            }

            set
            {
                this.SetPropertyStruct("RegistrationMode", ref _registrationMode, value);
            }
        }

        /// <summary>
        /// Gets or sets a value (String) indicating the current network name.
        /// </summary>
        /// <value>Network name.</value>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this.SetProperty("Name", ref _name, value);
            }
        }

        /// <summary>
        /// Gets or sets a value (bool) indicating whether the current network is roaming or not.
        /// </summary>
        public bool IsRoaming
        {
            get
            {
                return this._isRoaming;
            }

            set
            {
                this.SetPropertyStruct("IsRoaming", ref _isRoaming, value);
            }
        }

        /// <summary>
        /// Gets or sets a value (bool) indicating whether the current dashboard is on network of other operator on the other country or not.
        /// </summary>
        public bool IsAbroad
        {
            get
            {
                return this._isAbroad;
            }

            set
            {
                this.SetPropertyStruct("IsAbroad", ref _isAbroad, value);
            }
        }

        /// <summary>
        /// Gets or sets a value (RegistrationState) indicating the registration state of the dashboard.
        /// </summary>
        public RegistrationState RegistrationState
        {
            get
            {
                return this._registrationState;
            }

            set
            {
                // The callback also raises a change for the computed IsRegistred, which has no
                // setter of its own.
                this.SetPropertyStruct("RegistrationState", ref _registrationState, value, OnRegistrationChanged);
            }
        }

        /// <summary>
        /// Gets a value (bool) indicating wther current network is registered or not.
        /// </summary>
        /// <value>Boolean value (IsRegistred) indicating registrations state of the dashboard.</value>
        public bool IsRegistred
        {
            get
            {
                // Both home registration and roaming count as registered; every other state,
                // including Locked after Clear, does not.
                return this._registrationState == RegistrationState.Registred || this._registrationState == RegistrationState.Roaming;
            }
        }

        /// <summary>
        /// Gets or sets a value (CellInfo) indicating the cell information from the network information.
        /// </summary>
        public string CellInfo { get; set; }

        /// <summary>
        /// Gets or sets a value (Lac) indcating the location area code of the current network. 
        /// </summary>
        public string Lac { get; set; }

        /// <summary>
        /// Gets or sets a value (AccessTechnology) indicating the access technology used to access to the network connection.
        /// </summary>
        public AccessTechnology AccessTechnology
        {
            get
            {
                return this._accessTechnology;
            }

            set
            {
                this.SetPropertyStruct("AccessTechnology", ref _accessTechnology, value);
            }
        }

        /// <summary>
        /// Gets or sets a value (CountryCode) indicating the country code of the current network. 
        /// </summary>
        public int CountryCode
        {
            get
            {
                return this._countryCode;
            }

            set
            {
                this.SetPropertyStruct("CountryCode", ref _countryCode, value);
            }
        }

        /// <summary>
        /// Gets or sets a value (OperatorCode) indicating operator code of the current network.
        /// </summary>
        public int OperatorCode
        {
            get
            {
                return this._operatorCode;
            }

            set
            {
                this.SetPropertyStruct("OperatorCode", ref _operatorCode, value);
            }
        }

        /// <summary>
        /// Clears dashboar information.
        /// </summary>
        public void Clear()
        {
            // Clear does not reset IsAbroad or RegistrationMode; they keep their values across a
            // reset.
            this.SignalQuality.Current = -1;
            this.Name = string.Empty;
            this.IsRoaming = false;
            // Locked is the reset state, so IsRegistred reads false right after Clear.
            this.RegistrationState = RegistrationState.Locked;
            // CellInfo and Lac are plain properties, so resetting them raises no change
            // notification.
            this.CellInfo = string.Empty;
            this.Lac = string.Empty;
            this.AccessTechnology = AccessTechnology.Gprs;
            this.CountryCode = 0;
            this.OperatorCode = 0;
        }

        protected void OnRegistrationChanged(RegistrationState registrationState)
        {
            // The new state is not used; only the derived property name is announced.
            OnPropertyChanged("IsRegistred");
        }
    }
}
