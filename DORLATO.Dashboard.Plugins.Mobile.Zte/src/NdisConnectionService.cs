using BradaBex;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ConnectionStats = DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Plugins.Mobile.Generic;
using DORLATO.Dashboard.Plugins.Mobile.Zte.Properties;
using System;
using System.Security.Permissions;

namespace DORLATO
{
    /// <summary>
    /// ZTE API specific implementation of the NDIS API helper interface.
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    internal sealed partial class NdisConnectionService : MinimalService, INdisApiHelper
    {
        #region Fields

        private static NdisServerHost s_serverManager;
        private DeviceInfo m_deviceInfo;
        private Adapter m_virtualAdapter;
        private RasProperties m_connectionProperties;
        private bool m_canInteractWithUser;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes static members of the <see cref="NdisConnectionService" /> class.
        /// </summary>
        static NdisConnectionService()
        {
            s_serverManager = new NdisServerHost();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NdisConnectionService"/> class.
        /// </summary>
        public NdisConnectionService()
        {
            s_serverManager.GetCallback().AddEventHandler(new EventHandler<ElementEventArgs<ConnectionStatus>>(OnConnectionStateChanged));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Friendly name of the plugin.
        /// </summary>
        /// <value>The friendly name.</value>
        public override string FriendlyName
        {
            get { return DiagnosticsSwitch + Strings.WINDOWS_INTERNAL_CONNECTION_COMPONENT_CLEAN_NAME; }
        }

        /// <summary>
        /// Device.
        /// </summary>
        /// <value>The device info.</value>
        public DeviceInfo Device
        {
            get => m_deviceInfo;
            set => m_deviceInfo = value;
        }

        /// <summary>
        /// Virtual adapter.
        /// </summary>
        /// <value>The virtual ndis adapter.</value>
        public Adapter VirtualAdapter
        {
            get { return null; }
        }

        /// <summary>
        /// Contains the cellular connection properties.
        /// </summary>
        /// <value>The last cellular connection properties.</value>
        public RasProperties ConnectionProperties
        {
            get => m_connectionProperties;
            set => m_connectionProperties = value;
        }

        /// <summary>
        /// Indicates if the plugin supports connection statistics.
        /// </summary>
        /// <value><c>true</c> if supports stats; otherwise, <c>false</c>.</value>
        public bool SupportsStats
        {
            get { return (false); }
        }

        /// <summary>
        /// Indicates if the plugin supports auto-connect.
        /// </summary>
        /// <value><c>true</c> if supports auto-connect; otherwise, <c>false</c>.</value>
        public bool SupportsAutoConnect
        {
            get { return (false); }
        }

        /// <summary>
        /// Indicates if the plugin supports mobile data switch activation/deactivation
        /// </summary>
        /// <value><c>true</c> if supports switch; otherwise, <c>false</c>.</value>
        public bool SupportsMobileDataSwitch
        {
            get { return (false); }
        }

        /// <summary>
        /// Indicates if a userid/password can be prompted from a GUI.
        /// </summary>
        /// <value><c>true</c> if can interract with user; otherwise, <c>false</c>.</value>
        public bool CanInteractWithUser
        {
            get => m_canInteractWithUser;
            set => m_canInteractWithUser = value;
        }

        /// <summary>
        /// Indicates if a connection can be attempted on error.
        /// </summary>
        /// <value><c>true</c> if a connection can be attempted on error; otherwise, <c>false</c>.</value>
        public bool CanConnectOnError
        {
            get { return (GlobalSettings.Default.CanConnectOnError); }
        }

        /// <summary>
        /// Indicates if a disconnection can be attempted on error.
        /// </summary>
        /// <value>
        /// <c>true</c> if a disconnection can be attempted on error; otherwise, <c>false</c>.
        /// </value>
        public bool CanDisconnectOnError
        {
            get { return (GlobalSettings.Default.CanDisconnectOnError); }
        }

        /// <summary>
        /// Minimal time between two on-demand network checks.
        /// </summary>
        /// <value>The minimal network check interval.</value>
        public TimeSpan MinimalNetworkCheckInterval
        {
            get { return SimSettings.Default.MinimalNetworkCheckInterval; }
        }

        /// <summary>
        /// Connection state changed.
        /// </summary>
        public event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        #endregion

        #region Destruction

        /// <summary>
        /// Finalizes an instance of the <see cref="NdisConnectionService"/> class.
        /// </summary>
        ~NdisConnectionService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IService Members

        /// <summary>
        /// When overridden, allows to initialize the service once started.
        /// </summary>
        protected override void OnStarted()
        {
            s_serverManager.RunWithString(Device.FriendlyName);
            base.OnStarted();
        }

        #endregion

        #region INdisApiHelper Members

        /// <summary>
        /// Gets the configuration uri.
        /// </summary>
        /// <returns>Returns null.</returns>
        public Uri GetConfigurationUri()
        {
            return null;
        }

        /// <summary>
        /// Gets the connection state.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns>Returns the connection state.</returns>
        public ConnectionState GetConnectionState(out uint errorCode)
        {
            int pellalinConnectionState = s_serverManager.GetConnectionStateCode();
            ConnectionState state = NdisConversions.MapConnectionState(pellalinConnectionState);
            errorCode = 0;

            TraceWriter.WriteFormattedLine(TraceWriterLevel.Critical, DiagnosticSwitches.Ndis, DiagnosticsSwitch + "GetConnectionState: {0}.", state);

            return (state);
        }

        /// <summary>
        /// Connects asynchroneously with the given connection properties.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns>Returns the connection status.</returns>
        public ActionStatus ConnectAsync(out uint errorCode)
        {
            NdisConnectParams connType = NdisConversions.BuildConnectParams(ConnectionProperties);
            _NDIS_Entry_Parma connParams = connType.GetParameters();

            if (string.IsNullOrEmpty(ConnectionProperties.DialProperties.UserName)
                && string.IsNullOrEmpty(ConnectionProperties.DialProperties.Password))
            {
                s_serverManager.ConnectNdis((ushort)connType.GetFlags(), ref connParams, ConnectionProperties.AccessPointName, string.Empty, string.Empty);
            }
            else
            {
                s_serverManager.ConnectNdis((ushort)connType.GetFlags(), ref connParams, ConnectionProperties.AccessPointName, ConnectionProperties.DialProperties.UserName, ConnectionProperties.DialProperties.Password);
            }

            errorCode = (uint)0;

            return (ActionStatus.Done);
        }

        /// <summary>
        /// Disconnects asynchroneously.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns>Returns the action status.</returns>
        public ActionStatus DisconnectAsync(out uint errorCode)
        {
            s_serverManager.Disconnect();
            errorCode = (uint)0;

            return (ActionStatus.Done);
        }

        /// <summary>
        /// Aborts the connect operation.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <returns>Returns the action status.</returns>
        public ActionStatus AbortConnect(out uint errorCode)
        {
            s_serverManager.AbortConnect();
            errorCode = (uint)0;
            return (ActionStatus.Done);
        }

        /// <summary>
        /// Gets the connection stats.
        /// </summary>
        /// <returns>Returns the connection state.</returns>
        public ConnectionStats GetStats()
        {
            // Feature not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the auto-connect setting.
        /// </summary>
        /// <returns>Returns the auto-connect setting.</returns>
        public bool IsAutoConnect()
        {
            // Feature not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Changes the auto-connect setting.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <returns>Returns the action status.</returns>
        public ActionStatus ChangeAutoConnect(bool newValue)
        {
            // Feature not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether mobile data switch is activated.
        /// </summary>
        /// <returns><c>true</c> if activated; otherwise, <c>false</c>.</returns>
        public bool IsMobileDataSwitchActivated()
        {
            // Feature not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Changes the mobile data switch setting.
        /// </summary>
        /// <param name="newValue">if set to <c>true</c> value to be changed.</param>
        /// <returns>Returns the action status.</returns>
        public ActionStatus ChangeMobileDataSwitch(bool newValue)
        {
            // Feature not supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// <para>Retrieves the error info object related to the given error code.</para>
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <returns>Returns the error info.</returns>
        public ConnectionErrorInfo GetErrorInfo(uint errorCode)
        {
            return NdisConversions.BuildErrorInfo(errorCode);
        }
        #endregion
    }
}
