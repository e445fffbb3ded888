/*
 * Adapts the Gobi connection to the dashboard's INdisApiHelper contract by forwarding calls to the
 * NdisInteropState held in _Internal. The constructor creates that state and subscribes to its
 * ConnectionStateChanged event, and OnStarted initializes it before the base start logic runs.
 * Connect, disconnect and abort each return the native error code through an out parameter,
 * mapping zero to Success and any other value to Failure. Statistics, auto-connect and the mobile
 * data switch are unsupported: their Supports flags are false and their methods throw
 * NotSupportedException.
 */
using System;
using Microsoft.Win32;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using Properties = DORLATO.Dashboard.Plugins.Mobile.Gobi.Properties;

namespace DORLATO
{
    /// <summary>
    /// Implements the NDIS Interop API for the Gobi Provider.
    /// </summary>
    // Class NdisApiHelper
	internal sealed partial class NdisApiHelper : MinimalService, INdisApiHelper
    {
        #region --- Fields ---

        NdisInteropState _InternalState;
        DeviceInfo _Device;
        Adapter _Adapter;
        RasProperties _ConnectionProperties;
        bool _canInteractWithUser;

        #endregion

        /// <summary>
        /// The subscription is made here, not in OnStarted, so state changes from the interop layer
        /// reach _internal_ConnectionStateChanged from the moment the helper exists.
        /// </summary>
        public NdisApiHelper()
        {
            _Internal = new NdisInteropState();
            _Internal.ConnectionStateChanged += _internal_ConnectionStateChanged;
        }

        #region --- Properties ---

        public override string FriendlyName
		{
            get { return "Gobi NdisAPI Helper"; }
		}

        public DeviceInfo Device
        {
            get { return _Device; }
            set
            {
                _Device = value;
            }
        }

        /// <summary>
        /// Always null, because this helper exposes no virtual adapter.
        /// </summary>
        public Adapter VirtualAdapter
        {
            get { return null; }
        }

        public RasProperties ConnectionProperties
        {
            get { return _ConnectionProperties; }
            set
            {
                _ConnectionProperties = value;
            }
        }

        /// <summary>
        /// False, to match GetStats, which throws NotSupportedException. Callers should check this
        /// flag before asking for stats.
        /// </summary>
        public bool SupportsStats
        {
            get { return false; }
        }

        public bool SupportsAutoConnect
        {
            get { return false; }
        }

        public bool SupportsMobileDataSwitch
        {
            get { return false; }
        }

        public bool CanInteractWithUser
        {
            get { return _canInteractWithUser; }
            set { _canInteractWithUser = value; }
        }

        /// <summary>
        /// This and the two settings below read GlobalSettings.Default on every get. Nothing is
        /// cached in this class.
        /// </summary>
        public bool CanConnectOnError
        {
            get { return Properties.GlobalSettings.Default.CanConnectOnError; }
        }

        public bool CanDisconnectOnError
        {
            get { return Properties.GlobalSettings.Default.CanDisconnectOnError; }
        }

        public TimeSpan MinimalNetworkCheckInterval
        {
            get { return Properties.GlobalSettings.Default.MinimalNetworkCheckInterval; }
        }
        #endregion

        #region --- Events ---

        public event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        #endregion

        #region --- IDisposable implementation ---

        /// <see cref="IDisposable"/>
        ~NdisApiHelper()
        {
            // Runs only if Dispose() was never called, because Dispose suppresses finalization.
            Dispose(false);
        }
        /// <see cref="IDisposable"/>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running cleanup a second time after explicit disposal.
            GC.SuppressFinalize(this);
        }

        #endregion

        protected override void OnStarted()
        {
            // The interop state is initialized first, so it is ready before the base start logic
            // runs.
            _Internal.Initialize();
            base.OnStarted();
        }

        #region --- Service methods implementation ---

        public Uri GetConfigurationUri()
        {
			return null; // No specific configuration UI
        }

        public DORLATO.DashBoard.Core.BusinessEntities.ConnectionState GetConnectionState(out uint error)
        {
            return _Internal.GetConnectionState(out error);
        }

        /// <summary>
        /// For example, if _Internal.Connect returns 5, the result is Failure with 5 in error. If
        /// it returns 0, the result is Success, but the connection itself only completes later.
        /// </summary>
        public ActionStatus ConnectAsync(out uint error)
        {
            NdisDialParams prms = NdisConverter.ToNdisDialParams(ConnectionProperties);
            // Asynchronous connect. Result will be notified by state event.
            error = _Internal.Connect(prms);
            return error == 0 
                    ? ActionStatus.Success 
                    : ActionStatus.Failure;
        }

        public ActionStatus DisconnectAsync(out uint error)
        {
            // Uses the same mapping as ConnectAsync: zero gives Success, and any other code gives
            // Failure.
            error = _Internal.Disconnect();
            return error == 0 
                    ? ActionStatus.Success 
                    : ActionStatus.Failure;
        }

        public ActionStatus AbortConnect(out uint error)
        {
            error = _Internal.AbortConnect();
            return error == 0 
                    ? ActionStatus.Success 
                    : ActionStatus.Failure;
        }

        public ConnectionErrorInfo GetErrorInfo(uint error)
        {
            // Turns a code returned by the connect, disconnect or abort methods into error info
            // through NdisConverter.
            return NdisConverter.ToConnectionErrorInfo(error);
        }

        public ConnectionStats GetStats()
        {
            throw new NotSupportedException();
        }

		public bool IsAutoConnect()
		{
            throw new NotSupportedException();
		}

        public ActionStatus ChangeAutoConnect(bool enable)
        {
            throw new NotSupportedException();
        }

        public bool IsMobileDataSwitchActivated()
        {
            throw new NotSupportedException();
        }

        public ActionStatus ChangeMobileDataSwitch(bool enabled)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
