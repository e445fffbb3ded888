/*
 * Holds the changing state of one mobile network link (registration, operator codes, access
 * technology, signal, traffic stats, connection state and battery) and announces changes through
 * the base class's SetProperty. Setting ConnectionState runs OnConnectionStateChanged, which logs,
 * raises ConnectionStateChanged, then maps Disconnected or Connected onto the private IsConnected
 * setter, whose own callback raises Connected or Disconnected. So one assignment can raise several
 * notices in that order. A change of RegistrationState also announces the computed IsRegistred.
 * SignalQuality must exist before Clear runs, which is why the constructor creates it first.
 */
using System;

using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public class MobileNetworkInformation : NotifyObject, INetworkInformation
    {
        #region Fields
        private string _name;
        private bool _isRoaming;
        private bool  _isAbroad;
        private RegistrationState _registrationState;
        private MobileAccessTechnology _accessTechnology;
        private int _countryCode;
        private int _operatorCode;

        private SwitcherMode _registrationMode;

        private ConnectionStats _currentStats;
        private DashBoard.Core.BusinessEntities.ConnectionState _connectionState;
        private ConnectionErrorInfo _errorInfo;

        private Adapter _adapterInfo;
        private bool _isHighlighted;

        private bool _isConnected;

        private BatteryInfo? _battery;
        #endregion
        #region Constructors

        static MobileNetworkInformation()
        {
            // Empty is created through the public constructor, so it holds the same values Clear
            // writes; it is one shared instance whose properties stay settable.
            Empty = new MobileNetworkInformation();
        }

        public MobileNetworkInformation()
        {
            // Clear writes SignalQuality.Current, so this object has to exist before Clear is
            // called on the next line; Current starts at -1, the same value Clear writes.
            SignalQuality = new SignalStrength { Current = -1, SignalType = MainConnectionType.Mobile, Maximum = 5 };
            // Clear goes through the property setters, so change notices and callbacks such as
            // OnConnectionStateChanged can run during construction, before anyone can subscribe;
            // the null checks on the event handlers cover that.
            Clear();

        }

        #endregion

        #region Properties
        public static MobileNetworkInformation Empty { get; private set; }
        public MainConnectionType ConnectionType
        {
            get { return MainConnectionType.Mobile; }
        }

        /// <summary>
        /// Assigned once in the constructor; Clear changes Current on the same object rather than
        /// replacing it, so a held reference keeps seeing later readings.
        /// </summary>
        public SignalStrength SignalQuality
        {
            get;
            private set;
        }


        public SwitcherMode RegistrationMode
        {
            get { return _registrationMode; }
            set
            {
                SetProperty("RegistrationMode", ref _registrationMode, value);
            }
        }


        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty("Name", ref _name, value);
            }
        }

        public bool IsRoaming
        {
            get { return _isRoaming; }
            set
            {
                SetProperty("IsRoaming", ref _isRoaming, value);
            }
        }

        public bool IsAbroad
        {
            get { return _isAbroad; }
            set 
            {
                SetProperty("IsAbroad", ref _isAbroad, value);
            }
        }

        public RegistrationState RegistrationState
        {
            get { return _registrationState; }
            set
            {
                SetProperty("RegistrationState", ref _registrationState, value, OnRegistrationChanged);
            }
        }

        /// <summary>
        /// Computed from the registration field with no backing field of its own; its change notice
        /// comes from OnRegistrationChanged, which runs when RegistrationState is set.
        /// </summary>
        public bool IsRegistred
        {
            get { return _registrationState == RegistrationState.Registred || _registrationState == RegistrationState.Roaming; }
        }

        /// <summary>
        /// CellInfo and Lac are plain auto-properties, so unlike most other members they raise no
        /// change notice when set.
        /// </summary>
        public string CellInfo { get; set; }

        public string Lac { get; set; }

        public MobileAccessTechnology AccessTechnology
        {
            get { return _accessTechnology; }
            set
            {
                 SetProperty("AccessTechnology", ref _accessTechnology, value);
            }
        }

        public int CountryCode
        {
            get { return _countryCode; }
            set
            {
                SetProperty("CountryCode", ref _countryCode, value);
              
            }
        }

        public int OperatorCode
        {
            get { return _operatorCode; }
            set
            {
                SetProperty("OperatorCode", ref _operatorCode, value);

            }
        }

        public ConnectionStats CurrentStats
        {
            get { return _currentStats; }
            set
            {
                SetProperty("CurrentStats", ref _currentStats, value);

            }
        }

        public DashBoard.Core.BusinessEntities.ConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                SetProperty("ConnectionState", ref _connectionState, value, OnConnectionStateChanged);
            }
        }

        public ConnectionErrorInfo ErrorInfo
        {
            get { return _errorInfo; }
            set
            {
                SetProperty("ErrorInfo", ref _errorInfo, value);
            }
        }

        public Adapter AdapterInfo
        {
            get { return _adapterInfo; }
            set
            {
                SetProperty("AdapterInfo", ref _adapterInfo, value);

            }
        }

        public bool IsHighlighted
        {
            get { return _isHighlighted;}
            set
            {
                SetProperty("IsHighlighted", ref _isHighlighted, value);
            }
        }



        /// <summary>
        /// Only OnConnectionStateChanged sets this, so it follows ConnectionState rather than being
        /// set directly.
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected;}
            private set
            {
                SetProperty("IsConnected", ref _isConnected, value, OnIsConnectedChanged);
            }
        }

        public BatteryInfo? Battery
        {
            get { return _battery; }
            set
            {
                SetProperty("Battery", ref _battery, value);
                
            }
        }
        #endregion
       #region Events

        public event EventHandler<ElementEventArgs<DashBoard.Core.BusinessEntities.ConnectionState>> ConnectionStateChanged;
        public event EventHandler Connected;
        public event EventHandler Disconnected;
        #endregion

        #region Methods
        /// <summary>
        /// Resets the link to its cleared values. Setting ConnectionState to Disconnected here can
        /// run the connection callbacks and raise their events. ErrorInfo, AdapterInfo and
        /// IsHighlighted are not touched and keep their values.
        /// </summary>
        public void Clear()
        {
            SignalQuality.Current = -1;
            Name = string.Empty;
            IsRoaming = false;
            IsAbroad = false;
            RegistrationState = RegistrationState.Locked;
            RegistrationMode = SwitcherMode.Automatic;
            CellInfo = string.Empty;
            Lac = string.Empty;
            AccessTechnology = MobileAccessTechnology.Gprs;
            CountryCode = 0;
            OperatorCode = 0;
            CurrentStats = ConnectionStats.Empty;
            ConnectionState = DashBoard.Core.BusinessEntities.ConnectionState.Disconnected;
            Battery = null;
        }
        /// <summary>
        /// The parameter is not used; the method only re-announces IsRegistred, whose value depends
        /// on the registration field.
        /// </summary>
        protected void OnRegistrationChanged(RegistrationState registrationState)
        {
            OnPropertyChanged("IsRegistred");
        }

        /// <summary>
        /// Logs the new state with this object's hash code in hex, raises ConnectionStateChanged,
        /// and then updates IsConnected. Subscribers to ConnectionStateChanged therefore run before
        /// Connected or Disconnected is raised.
        /// </summary>
        private void OnConnectionStateChanged(DashBoard.Core.BusinessEntities.ConnectionState value)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.MobileNetworkInformation, 
                "Device 0x{0:X} connection state is {1}", GetHashCode(), value);
            
            // The handler is copied to a local first so that an unsubscribe between the null check
            // and the call cannot leave a null delegate to invoke.
            var connectionStateHandler = ConnectionStateChanged;
            if (connectionStateHandler != null)
            {
                connectionStateHandler(this, new ElementEventArgs<DashBoard.Core.BusinessEntities.ConnectionState>(value));
            }

            // Only these two values move IsConnected. Any other ConnectionState value leaves it as
            // it was. For example, a link that was Connected stays IsConnected true until
            // Disconnected is set.
            switch (value)
            {
                case DashBoard.Core.BusinessEntities.ConnectionState.Disconnected:
                    IsConnected = false;
                    break;

                case DashBoard.Core.BusinessEntities.ConnectionState.Connected:
                    IsConnected = true;
                    break;
            }
        }

        /// <summary>
        /// Raises exactly one of the two events, picked by the new value, with empty event
        /// arguments; listeners read the object's properties for details.
        /// </summary>
        private void OnIsConnectedChanged(bool isConnected)
        {
            if (isConnected)
            {
                var connectedHandler = Connected;
                if (connectedHandler != null)
                {
                    connectedHandler(this, EventArgs.Empty);
                }
            }
            else
            {
                var disconnectedHandler = Disconnected;
                if(disconnectedHandler != null)
                {
                    disconnectedHandler(this, EventArgs.Empty);

                }
            }
        }
    #endregion
    }

    
}
