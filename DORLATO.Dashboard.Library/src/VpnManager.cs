using System;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections.Generic;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Vpn;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using UserScope = DORLATO.Dashboard.Settings.UserScope;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Resources.Library;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;
using ConnectionState = DORLATO.Dashboard.Core.BusinessEntities.ConnectionState;
using Factory = DORLATO.DashBoard.Core.Factory;
using WebRequestOptions = DORLATO.Dashboard.Core.BusinessEntities.WebRequestOptions;

namespace DORLATO.Dashboard.Library
{
	/// <summary>
	/// The VpnManager class is used to manage business elements about the Vpn general management.
	/// </summary>
	internal sealed class VpnManager : MinimalService, IPersistentElement, IVpnService
	{
		#region Events

		#region Events - Public - Client

		/// <summary>
		/// Raised when the current client changed.
		/// </summary>
		public event EventHandler CurrentClientChanged;

		/// <summary>
		/// Raised when the supported clients changed.
		/// </summary>
		public event EventHandler SupportedClientsChanged;

		#endregion Events - Public - Client

		#region Events - Public - Connect

		/// <summary>
		/// Raised when a connection attempt started.
		/// </summary>
		public event EventHandler Connecting;

		#endregion Events - Public - Connect

		#region Events - Public - Disconnect

		/// <summary>
		/// Raised when a disconnection attempt started.
		/// </summary>
		public event EventHandler Disconnecting;

		/// <summary>
		/// Raised when a disconnection attempt ended successfully.
		/// </summary>
		public event EventHandler<DisconnectionEventArgs> Disconnected;

		#endregion Events - Public - Disconnect

		#region Event - Public - State

		/// <summary>
		/// Raised when the transient state has not changed after a specified timeout.
		/// </summary>
		public event EventHandler<ElementEventArgs<VpnUnchangedState>> TransientStateUnchanged;

		#endregion Event - Public - State

		#region Events - Public - Connectivity

		/// <summary>
		/// Raised when no connectivity was found for the Vpn.
		/// </summary>
		public event EventHandler NoConnectivityFound;

		#endregion Events - Public - Connectivity

		#region Events - Public - Background

		/// <summary>
		/// Raised when a connection attempt ended unsuccessfully.
		/// </summary>
		public event EventHandler<ElementEventArgs<ActionStatus>> ConnectionCallUnsuccessful;

		/// <summary>
		/// Raised when a disconnection attempt ended unsuccessfully.
		/// </summary>
		public event EventHandler<ElementEventArgs<ActionStatus>> DisconnectionCallUnsuccessful;

		#endregion Events - Public - Background

		#region Events - Public - Autoconnection

		/// <summary>
		/// Raised when the host should automatically connect.
		/// </summary>
		public event EventHandler NeedAutoConnect;

		/// <summary>
		/// Raised when the host should automatically disconnect.
		/// </summary>
		public event EventHandler NeedAutoDisconnect;

		#endregion Events - Public - Autoconnection

		#region Events - Public - Captive Portal

		/// <summary>
		/// Raised when a captive portal is detected at a connectivity check attempt.
		/// </summary>
		public event EventHandler<CancelElementEventArgs<CaptivePortalInfo>> CaptivePortalDetected;
		/// <summary>
		/// Raised when the connectivity check attempts that detected a captive portal ended.
		/// </summary>
		public event EventHandler<CancelElementEventArgs<CaptivePortalInfo>> CaptivePortalDetectionEnd;

		#endregion Events - Public - Captive Portal

		#endregion Events

		#region Properties

		/// <summary>
		/// Gets the friendly name of the service.
		/// </summary>
		public override String FriendlyName
		{
			get
			{
				return StringResolver.GetString(-940361352);
			}
		}

		#region Properties - Protected

		/// <summary>
		/// Gets the PersistentElement object.
		/// </summary>
		protected PersistentElement<VpnConfiguration> GetPersistentConfiguration()
		{
			return this.persistentConfiguration;
		}
		/// <summary>
		/// Sets the PersistentElement object.
		/// </summary>
		protected void SetPersistentConfiguration(PersistentElement<VpnConfiguration> persistentConfiguration)
		{
			this.persistentConfiguration = persistentConfiguration;
		}

		/// <summary>
		/// Gets the TaskManager object.
		/// </summary>
		protected ITaskManager GetTaskManager()
		{
			return this.taskManager;
		}
		private void SetTaskManager(ITaskManager taskManager)
		{
			this.taskManager = taskManager;
		}

		#endregion Properties - Protected

		#region Properties - Public - Configuration

		/// <summary>
		/// Gets the VpnConfiguration object.
		/// </summary>
		public VpnConfiguration VpnConfiguration
		{
			get
			{
				return this.GetPersistentConfiguration().Element;
			}
		}
		/// <summary>
		/// Sets the VpnConfiguration object.
		/// </summary>
		protected void SetVpnConfiguration(VpnConfiguration vpnConfiguration)
		{
			this.GetPersistentConfiguration().Element = vpnConfiguration;
		}

		#endregion Properties - Public - Configuration

		#region Properties - Public - Client

		/// <summary>
		/// Gets the clients.
		/// </summary>
		public IThreadSafeList<IVpnClient> VpnClients
		{
			get;
			private set;
		}
		private void SetVpnClients(IThreadSafeList<IVpnClient> vpnClients)
		{
			this.VpnClients = vpnClients;
		}

		/// <summary>
		/// Gets the client manager.
		/// </summary>
		public IPluginsListener<VpnType> GetPluginsListener()
		{
			return this.pluginsListener;
		}
		/// <summary>
		/// Sets the client manager.
		/// </summary>
		public void SetPluginsListener(IPluginsListener<VpnType> pluginsListener)
		{
			this.pluginsListener = pluginsListener;
		}

		/// <summary>
		/// Gets or sets the current client.
		/// </summary>
		public IVpnClient Current
		{
			get
			{
				return this.currentClient;
			}
			private set
			{
				// The unload callback runs for the old client and the load callback for the new
				// one, so event subscriptions follow the selected client.
				this.SetProperty("Current", ref this.currentClient, value, OnCurrentClientUnloaded, OnCurrentClientLoaded, null, true);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if we are checking whether we can connect.
		/// </summary>
		public Boolean CheckingCanConnect
		{
			get
			{
				return this.checkingCanConnect;
			}
			private set
			{
				this.SetProperty(ref this.checkingCanConnect, value, "CheckingCanConnect");
			}
		}

		/// <summary>
		/// Gets or sets the Vpn plugin used by the MainUI.
		/// </summary>
		public IPlugin MainUIVpnPlugin
		{
			get;
			set;
		}

		#endregion Properties - Public - Client

		#region Properties - Public - Device

		/// <summary>
		/// Gets the Vpn devices.
		/// </summary>
		public IThreadSafeList<DeviceInfo> Devices
		{
			get;
			private set;
		}
		private void SetDevices(IThreadSafeList<DeviceInfo> devices)
		{
			this.Devices = devices;
		}

		/// <summary>
		/// Gets the DevicesService object.
		/// </summary>
		public IDevicesService GetDevicesService()
		{
			return this.devicesService;
		}
		/// <summary>
		/// Sets the DevicesService object.
		/// </summary>
		public void SetDevicesService(IDevicesService devicesService)
		{
			this.devicesService = devicesService;
		}

		/// <summary>
		/// Gets the ConnectionManager object.
		/// </summary>
		public IConnectionManager GetConnectionManager()
		{
			return this.connectionManager;
		}
		/// <summary>
		/// Sets the ConnectionManager object.
		/// </summary>
		public void SetConnectionManager(IConnectionManager connectionManager)
		{
			this.connectionManager = connectionManager;
		}

		/// <summary>
		/// Gets the AdaptersHelper object.
		/// </summary>
		public IAdaptersHelper GetAdaptersHelper()
		{
			return this.adaptersHelper;
		}
		/// <summary>
		/// Sets the AdaptersHelper object.
		/// </summary>
		public void SetAdaptersHelper(IAdaptersHelper adaptersHelper)
		{
			this.adaptersHelper = adaptersHelper;
		}

		/// <summary>
		/// Gets the LanService object.
		/// </summary>
		public ILanService GetLanService()
		{
			return this.lanService;
		}
		/// <summary>
		/// Sets the LanService object.
		/// </summary>
		public void SetLanService(ILanService lanService)
		{
			this.lanService = lanService;
		}

		/// <summary>
		/// Gets the DeviceHelper object.
		/// </summary>
		protected IDevicesHelper GetDevicesHelper()
		{
			return this.devicesHelper;
		}
		private void SetDevicesHelper(IDevicesHelper devicesHelper)
		{
			this.devicesHelper = devicesHelper;
		}

		/// <summary>
		/// Gets the RoutingHelper object.
		/// </summary>
		public IRoutingHelper GetRoutingHelper()
		{
			return this.routingHelper;
		}
		/// <summary>
		/// Sets the RoutingHelper object.
		/// </summary>
		public void SetRoutingHelper(IRoutingHelper routingHelper)
		{
			this.routingHelper = routingHelper;
		}

		#endregion Properties - Public - Device

		#region Properties - Private

		/// <summary>
		/// Gets the current client.
		/// </summary>
		private IVpnClient currentClient;

		/// <summary>
		/// Gets or sets a value indicating if we are checking whether we can connect.
		/// </summary>
		private Boolean checkingCanConnect;

		private PersistentElement<VpnConfiguration> persistentConfiguration;
		private ITaskManager taskManager;
		private IPluginsListener<VpnType> pluginsListener;
		private IDevicesService devicesService;
		private IConnectionManager connectionManager;
		private IAdaptersHelper adaptersHelper;
		private ILanService lanService;
		private IDevicesHelper devicesHelper;
		private IRoutingHelper routingHelper;

		/// <summary>
		/// Object used to execute connection operations once at a time.
		/// </summary>
		private readonly object connectedEvent;

		/// <summary>
		/// Object used to execute disconnection operations once at a time.
		/// </summary>
		private readonly object disconnectedEvent;

		/// <summary>
		/// Gets the connection state monitor.
		/// </summary>
		private ConnectionStateMonitor ConnectionErrorsHandler
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the transition states used when connecting.
		/// </summary>
		private TransitionsStates<ConnectionState> BeforeConnectionTransitionsStates
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the transition states used when disconnecting.
		/// </summary>
		private TransitionsStates<ConnectionState> BeforeDisconnectionTransitionsStates
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the timeout used by connection manipulations.
		/// </summary>
		private TimeSpan ConnectionTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the timeout used by deconnection manipulations.
		/// </summary>
		private TimeSpan DisconnectionTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a value indicating whether a connection was started by this service.
		/// </summary>
		private bool IsConnectionInitiated
		{
			get;
			set;
		}

		#endregion Properties - Private

		#endregion Properties

		#region Constructors

		public VpnManager()
		{
			// Without helpers, nothing is created, including the lock objects and the
			// configuration, so later calls would hit null members.
			if (Factory.Instance.Helpers != null)
			{
				this.SetTaskManager(Factory.Instance.Helpers.CreateTaskManager());
				this.SetDevicesHelper(Factory.Instance.Helpers.CreateDeviceHelper());
				this.SetDevices(Factory.Instance.Lists.CreateThreadSafeList<DeviceInfo>(true, false));
				this.SetVpnClients(Factory.Instance.Lists.CreateThreadSafeList<IVpnClient>(true, false));
				this.SetPluginsListener(Factory.Instance.Library.CreatePluginsListener<VpnType>());
				this.SetDevicesHelper(Factory.Instance.Helpers.CreateDeviceHelper());

				/* monitors the connection state */
				ConnectionStateMonitor connectionStateMonitor = new ConnectionStateMonitor();
				connectionStateMonitor.SetStateProvider(GetCurrentVpnConnectionState);
				connectionStateMonitor.SetRetryInterval(DORLATO.Dashboard.Library.Properties.VpnSettings.Default.AsyncToSyncConnectionStep);
				this.ConnectionErrorsHandler = connectionStateMonitor;

				SetConnectionTransitionsStates();
				// SetConfiguration loads the file right away, so VpnConfiguration is usable before
				// Initialize; from then on every property change saves the file.
				SetConfiguration();

				this.VpnClients.ListChanged += OnVpnClientsListChanged;

				this.IsConnectionInitiated = false;

				connectedEvent = new object();
				disconnectedEvent = new object();
			}
		}

		/// <summary>
		/// Performs initializations.
		/// </summary>
		public void Initialize()
		{
			this.GetDevicesService().DeviceNotification += this.OnDeviceNotificationReceived;
			this.GetAdaptersHelper().AddressChanged += OnAdapterAddressChanged;

			this.GetPluginsListener().Register(DORLATO.Dashboard.Settings.ApplicationScope.PluginsGroups.Default.Vpn, AddType, RemoveType);
			this.GetPluginsListener().PluginsService.RefreshRequestEnded += PluginsService_RefreshRequestEnded;

			/* Software was launched for the first time : we activate autoselection of Vpn profiles */
			if (Factory.Instance.Library.Services.IsFirstLaunch && !UserScope.LibrarySettings.Default.AutoSelectVpnProfile)
			{
				/* We set the variable to true and save it */
				UserScope.LibrarySettings.Default.AutoSelectVpnProfile = true;
				UserScope.LibrarySettings.Default.Save();
			}
		}

		/// <summary>
		/// Sets the configuration.
		/// </summary>
		private void SetConfiguration()
		{
			PersistentElement<VpnConfiguration> persistentVpnConfiguration = new PersistentElement<VpnConfiguration>();

			persistentVpnConfiguration.FileName = MessageResources.GetMessage();
			this.SetPersistentConfiguration(persistentVpnConfiguration);

			this.Load();

			VpnConfiguration.PropertyChanged += OnVpnConfigurationPropertyChanged;
		}

		#endregion Constructors

		#region Overrides - Event handling

		protected override void OnSuspended()
		{
			// An active tunnel is closed synchronously before the base suspend or stop logic runs;
			// the wait is bounded by DisconnectionTimeout.
			if (this.IsCurrentConnected())
			{
				this.DisconnectCurrentAndWait();
			}

			base.OnSuspended();
		}

		protected override void OnStopped()
		{
			if (this.IsCurrentConnected())
			{
				this.DisconnectCurrentAndWait();
			}

			base.OnStopped();
		}

		#endregion Overrides - Event handling

		#region Event handling - Clients

		/// <summary>
		/// Performs actions the client list has been modified.
		/// </summary>
		private void OnVpnClientsListChanged(object sender, ListChangedEventArgs e)
		{
			/* Notify the client changes */
			if (this.SupportedClientsChanged != null)
			{
				this.SupportedClientsChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Performs actions when the current client is unloaded.
		/// </summary>
		private void OnCurrentClientUnloaded(IVpnClient vpnClient)
		{
			try
			{
				if (vpnClient != null)
				{
					vpnClient.TransientStateUnchanged -= OnTransientStateUnchangedReceived;
					vpnClient.StateChanged -= OnVpnStateChanged;

					/* if the client is not disconnected, we disconnect */
					if (vpnClient.State != ConnectionState.Disconnected)
					{
						// This runs from the Current setter while the client is replaced, so
						// DisconnectCurrentClient acts on whatever Current holds at that time.
						// Exceptions are traced and swallowed so that the switch is not stopped.
						DisconnectCurrentClient();
					}
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, ex);
			}
		}

		/// <summary>
		/// Performs actions when the current client has changed.
		/// </summary>
		private void OnCurrentClientLoaded(IVpnClient vpnClient)
		{
			if (vpnClient != null)
			{
				vpnClient.TransientStateUnchanged += OnTransientStateUnchangedReceived;
				vpnClient.StateChanged += OnVpnStateChanged;
			}

			/* Updates if routes can be changed */
			GetRoutingHelper().CanChangeRoutes = CurrentCanChangeRoutes(vpnClient);

			if (this.CurrentClientChanged != null)
			{
				this.CurrentClientChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Occurs when the current client state has changed.
		/// </summary>
		private void OnVpnStateChanged(object sender, EventArgs e)
		{
			ConnectionState currentState = GetCurrentVpnConnectionState();
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch17, "OnVpnStateChanged {0}", currentState);

			/* Updates if routes can be changed */
			Boolean canChange = CurrentCanChangeRoutes(this.Current);
			GetRoutingHelper().CanChangeRoutes = canChange;

			// Disconnected is raised for any state change that leaves the client disconnected or
			// unselected, and it is flagged unsolicited when the monitor is idle, meaning no
			// disconnection was requested here.
			if (canChange && Disconnected != null)
			{
				Disconnected(this, new DisconnectionEventArgs() { IsUnsolicited = ConnectionErrorsHandler.IsIdle() });
			}
		}

		private Boolean CurrentCanChangeRoutes(IVpnClient vpnClient)
		{
			return vpnClient == null || vpnClient.State == ConnectionState.Disconnected;
		}

		/// <summary>
		/// Performs actions when a transient state has changed.
		/// </summary>
		private void OnTransientStateUnchangedReceived(object sender, ElementEventArgs<VpnUnchangedState> e)
		{
			if (this.TransientStateUnchanged != null)
			{
				this.TransientStateUnchanged(this, e);
			}
		}

		#endregion Event handling - Clients

		#region Event handling - Configuration

		/// <summary>
		/// Saves the configuration when the vpn configuration has changed.
		/// </summary>
		void OnVpnConfigurationPropertyChanged(object sender, EventArgs e)
		{
			this.GetPersistentConfiguration().Save();
		}

		#endregion Event handling - Configuration

		#region Event handling - Adapters

		/// <summary>
		/// Performs actions when an adapter address has changed.
		/// </summary>
		void OnAdapterAddressChanged(object sender, EventArgs e)
		{
			this.OnAdapterAddressChanged();
		}

		/// <summary>
		/// Occurs when a notification regarding the devices is received.
		/// </summary>
		private void OnDeviceNotificationReceived(object sender, EventArgs e)
		{
			this.OnDeviceChanged();
			this.OnAdapterAddressChanged();
		}

		/// <summary>
		/// Performs actions when the vpn desktop plugin has refreshed.
		/// </summary>
		private void PluginsService_RefreshRequestEnded(object sender, EventArgs e)
		{
			// With no clients loaded, no selection is attempted.
			if (VpnClients.Count == 0) return;

			/* Selects fallback profile if nothing is selected yet */
			if (Current == null
				&& !String.IsNullOrEmpty(DORLATO.Dashboard.Library.Properties.VpnSettings.Default.FallbackProfileKey))
			{
				// The fallback key is tried first; general auto selection runs only if nothing
				// matched and the user has left auto selection on.
				VpnClients.TryGetFirst(TrySelectProfile, DORLATO.Dashboard.Library.Properties.VpnSettings.Default.FallbackProfileKey, out _);
			}

			/* Selects anything if nothing is selected yet */
			if (Current == null
				&& UserScope.LibrarySettings.Default.AutoSelectVpnProfile)
			{
				VpnClients.TryGetFirst(TryInitializeThenSelectAProfile, out _);
			}
		}

		#endregion Event handling - Adapters

		#region Private methods

		private void SetConnectionTransitionsStates()
		{
			this.BeforeConnectionTransitionsStates = new TransitionsStates<ConnectionState>()
			{
				InitialState = ConnectionState.Connecting,
				SucceedStates = new[] { ConnectionState.Connected },
				ErrorStates = new[] {
					ConnectionState.Error },
				BreakingStates = new[] {
					ConnectionState.DisconnectionRequested,
					ConnectionState.Disconnected,
					ConnectionState.Connected,
					ConnectionState.Error }
			};

			this.ConnectionTimeout = DORLATO.Dashboard.Library.Properties.VpnSettings.Default.AsyncToSyncConnectionTimeout;

			this.BeforeDisconnectionTransitionsStates = new TransitionsStates<ConnectionState>()
			{
				InitialState = ConnectionState.DisconnectionRequested,
				SucceedStates = new[] { ConnectionState.Disconnected },
				ErrorStates = new[] {
					ConnectionState.Error },
				BreakingStates = new[] { 
					ConnectionState.Connecting,
					ConnectionState.Connected,
					ConnectionState.Disconnected,
					ConnectionState.Error}
			};

			this.DisconnectionTimeout = DORLATO.Dashboard.Library.Properties.VpnSettings.Default.AsyncToSyncDisconnectionTimeout;
		}

		/// <summary>
		/// Gets the current connection state.
		/// </summary>
		private ConnectionState GetCurrentVpnConnectionState()
		{
			if (this.Current == null)
				return ConnectionState.Disconnected;

			if (this.Current.CanHaveStates)
				return this.Current.State;

			return ConnectionState.Error;
		}

		/// <summary>
		/// Create a new client for specified VpnType.
		/// </summary>
		/// <param name="vpntype">The VpnType object.</param>
		/// <returns>The VpnClient object.</returns>
		private IVpnClient CreateType(VpnType vpntype)
		{
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, "Create type for {0}", vpntype.Type);

			IVpnClient result = Activator.CreateInstance(vpntype.Type) as IVpnClient;

			if (result != null)
			{
				result.VpnService = this;
				result.TypeInfo = vpntype;
			}

			return result;
		}

		/// <summary>
		/// Tries to select any initialized vpn profile.
		/// </summary>
		private Boolean TryInitializeThenSelectAProfile(IVpnClient vpnClient)
		{
			if (this.Current == null && vpnClient != null && vpnClient.TryInitializeThenSelectAProfile())
			{
				/* Stores vpnClient as Current object, and resets settings related to the user choice */
				TrySelectProfile(vpnClient, null, true);

				return true;
			}

			return false;
		}


		/// <summary>
		/// Tries to select the profile identified by its key.
		/// </summary>
		private Boolean TrySelectProfile(IVpnClient vpnClient, String vpnProfileEnabledKey)
		{
			if (this.Current == null && vpnClient != null && vpnClient.TrySelectProfile(vpnProfileEnabledKey))
			{
				/* Stores vpnClient as Current object, and updates settings related to the user choice */
				TrySelectProfile(vpnClient, vpnProfileEnabledKey, false);

				return true;
			}

			return false;
		}

		public Boolean TrySelectProfile(IVpnClient vpnClient, IVpnProfile vpnProfile)
		{
			// Passing a null client unselects the current one and clears both the stored key and
			// auto selection.
			if (vpnClient == null)
			{
				/* Sets Current as null, and updates settings related to the user choice */
				this.Current = null;
				StoreTrySelectProfileResult(null, false);
				return true;
			}

			if (vpnClient.TrySelectProfile(vpnProfile, out String enabledKey))
			{
				/* Stores vpnClient as Current object, and updates settings related to the user choice */
				TrySelectProfile(vpnClient, enabledKey, false);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Stores vpnClient as Current object, and updates settings related to the user choice.
		/// </summary>
		private void TrySelectProfile(IVpnClient vpnClient, String vpnProfileEnabledKey, Boolean autoSelectVpnProfile)
		{
			// The client is initialized before it becomes Current, so the load callback and its
			// listeners see an initialized client.
			vpnClient.Initialize();
			this.Current = vpnClient;

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.DiagnosticSwitch17, "TrySelectProfile {0} {1}", vpnProfileEnabledKey, vpnClient);
			StoreTrySelectProfileResult(vpnProfileEnabledKey, autoSelectVpnProfile);
		}

		/// <summary>
		/// Updates settings related to the user choice.
		/// </summary>
		private void StoreTrySelectProfileResult(String vpnProfileEnabledKey, Boolean autoSelectVpnProfile)
		{
			Boolean settingsChanged = false;

			// Saving happens only when a value actually changed, which avoids rewriting the
			// settings file on every selection.
			if (vpnProfileEnabledKey != UserScope.LibrarySettings.Default.VpnProfile)
			{
				UserScope.LibrarySettings.Default.VpnProfile = vpnProfileEnabledKey;
				settingsChanged = true;
			}
			if (autoSelectVpnProfile != UserScope.LibrarySettings.Default.AutoSelectVpnProfile)
			{
				UserScope.LibrarySettings.Default.AutoSelectVpnProfile = autoSelectVpnProfile;
				settingsChanged = true;
			}

			if (settingsChanged)
			{
				UserScope.LibrarySettings.Default.Save();
			}
		}

		/// <summary>
		/// Performs actions when address of adapters have changed.
		/// </summary>
		private void OnAdapterAddressChanged()
		{
			if (Current != null)
			{
				Current.CheckForAdapter();
			}
		}

		/// <summary>
		/// Performs actions when the device has changed.
		/// </summary>
		private void OnDeviceChanged()
		{
			/* Gets the vpn devices */
			List<DeviceInfo> devicesFound = new List<DeviceInfo>();
			foreach (DeviceInfo device in GetDevicesHelper().GetAllDevices())
			{
				if (device.Type == DeviceType.Vpn)
				{
					devicesFound.Add(device);
				}
			}

			ListsHelper.Update(this.Devices, devicesFound, null, null, null);
		}

		/// <summary>
		/// Disconnects the current client.
		/// </summary>
		private ActionStatus DisconnectCurrentClient()
		{
			if (Disconnecting != null)
				Disconnecting(this, EventArgs.Empty);

			// Current is not checked for null here; both callers rely on a client being selected.
			return this.Current.Disconnect();
		}

		/// <summary>
		/// Connects the current client after checking that connectivity allows it.
		/// </summary>
		private ActionStatus ConnectCurrentClient()
		{
			/* Check if we are trying to connect without checking connectivity */
			CheckConnectivityCanConnect();

			if (Connecting != null)
				Connecting(this, EventArgs.Empty);

			/* Connect */
			return this.Current.Connect();
		}

		/// <summary>
		/// This method validates connectivity when connecting without checking network connectivity before.
		/// </summary>
		private void CheckConnectivityCanConnect()
		{
			Boolean allowConnection = false;
			Exception exception = null;

			try
			{
				/* Check that it is allowed to connect now */
				allowConnection = ValidateCanConnect();
			}
			catch (Exception ex)
			{
				exception = ex;
			}

			// Either a false result or an exception is turned into VpnClientException, keeping the
			// original exception as its inner exception.
			if (!allowConnection || exception != null)
			{
				/* We tried to connect without checking whether it was possible, there are 2 possible causes :
				 * remote call of ConnectCurrent without using AutoConnect
				 * or captive portal dismissed
				 */
				throw new VpnClientException(Messages.VpnConnectivityTestFailed, exception);
			}
		}

		#endregion Private methods

		#region Methods - Public - Client

		/// <summary>
		/// Adds a new client.
		/// </summary>
		/// <param name="vpnType">The VpnType to add.</param>
		public void AddType(VpnType vpnType)
		{
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, "Add type for {0}", vpnType.FriendlyName);

			/*** !!! Inter-dependance with RemoveType !!! ***/
			/* Removes vpn client if already exists */
			RemoveType(vpnType);
			/***/

			IVpnClient vpnClient = CreateType(vpnType);
			if (vpnClient == null)
				return;

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, "Add vpn client for {0}", vpnType.FriendlyName);

			this.VpnClients.Add(vpnClient);

			/* Select last known vpn profile */
			TrySelectProfile(vpnClient, UserScope.LibrarySettings.Default.VpnProfile);
		}

		/// <summary>
		/// Removes an existing client.
		/// </summary>
		public Boolean RemoveType(VpnType vpnType)
		{
			// Removal runs under the list write lock so that indexes stay valid while it walks the
			// list backwards.
			Boolean result = this.VpnClients.ExecuteLocked(LockType.Write, () =>
			{
				/* Removes all the matching client */
				return RemoveClient(vpnType);
			});

			/*** !!! Inter-dependance with AddType !!! ***/
			/* We unselect vpn client that is going to be removed */
			if (result && this.Current != null && this.Current.GetType() == vpnType.Type)
			{
				this.Current = null;
			}
			/***/

			return result;
		}

		/// <summary>
		/// Removes all the client matching the supplied VpnType.
		/// </summary>
		private Boolean RemoveClient(VpnType vpnType)
		{
			Boolean result = false;

			// The list is walked from the end so that RemoveAt does not shift entries not yet
			// visited.
			for (Int32 i = this.VpnClients.Count - 1; i >= 0; i--)
			{
				if (this.VpnClients[i].TypeInfo == vpnType)
				{
					this.VpnClients.RemoveAt(i);

					result = true;
				}
			}

			return result;
		}

		public void DeleteProfile(IVpnProfile vpnProfile)
		{
			if (vpnProfile == null)
			{
				throw new ArgumentNullException();
			}

			if (vpnProfile.VpnClient == null)
			{
				return;
			}

			// This must be worked out before Delete, since deleting may change the client's
			// Profile.
			Boolean deletingCurrentProfile = (vpnProfile.VpnClient == this.Current)
				&& (vpnProfile == this.Current.Profile);

			vpnProfile.VpnClient.Delete(vpnProfile);
			if (deletingCurrentProfile)
			{
				this.Current = null;
			}
			TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, "DeleteProfile");
		}

		#endregion Methods - Public - Client

		#region Methods - Public - Device

		/// <summary>
		/// Gets the device with the specified manufacturer corresponding to a plugin.
		/// </summary>
		public DeviceInfo GetSpecificDevice(String manufacturer)
		{
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, "GetSpecificDevice {0}", manufacturer);

			foreach (DeviceInfo device in GetDevicesHelper().GetAllDevices())
			{
				if (device.Type == DeviceType.Vpn &&
					device.Manufacturer == manufacturer)
				{
					return device;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the devices with the specified manufacturer corresponding to a plugin.
		/// </summary>
		public IList<DeviceInfo> GetDevices(String manufacturer, Boolean contains)
		{
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, "GetDevices {0} {1}", manufacturer, contains);

			IList<DeviceInfo> result;

			result = new List<DeviceInfo>();

			foreach (DeviceInfo device in GetDevicesHelper().GetAllDevices())
			{
				if (device.Type == DeviceType.Vpn)
				{
					if (contains)
					{
						// In contains mode, devices with no manufacturer are skipped; in exact
						// mode, a null manufacturer matches devices whose manufacturer is null.
						if (device.Manufacturer != null &&
							device.Manufacturer.Contains(manufacturer))
						{
							result.Add(device);
						}
					}
					else
					{
						if (device.Manufacturer == manufacturer)
						{
							result.Add(device);
						}
					}
				}
			}

			return result;
		}

		#endregion Methods - Public - Device

		#region Methods - Public - Connectivity

		/// <summary>
		/// Manages the connection from the requested connection change.
		/// </summary>
		/// <param name="connectionType">The type of the connection at the source of this change.</param>
		/// <param name="isUnsolicited">Whether the connection is unsolicited.</param>
		/// <returns>Whether a connection attempt was perform.</returns>
		public Boolean HandleConnection(MainConnectionType connectionType, Boolean isUnsolicited)
		{
			if (Current == null)
				return false;

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.DiagnosticSwitch17, "HandleConnection {0} {1}", connectionType, isUnsolicited);

			switch (connectionType)
			{
				// Unknown means a route to a known host was found with no matching adapter; it is
				// the only case that leads to auto disconnect. Other and null lead to no action.
				case MainConnectionType.Unknown:
					if (CanAutoDisconnect())
					{
						if (NeedAutoDisconnect != null)
						{
							NeedAutoDisconnect(this, EventArgs.Empty);
						}
						return true;
					}
					break;

				case MainConnectionType.Data:
					if (this.VpnConfiguration.AutoConnectOnMobile && CanAutoConnect(isUnsolicited))
					{
						if (NeedAutoConnect != null)
						{
							NeedAutoConnect(this, EventArgs.Empty);
						}
						return true;
					}
					break;

				case MainConnectionType.Wifi:
					if (this.VpnConfiguration.AutoConnectOnWifi && CanAutoConnect(isUnsolicited))
					{
						if (NeedAutoConnect != null)
						{
							NeedAutoConnect(this, EventArgs.Empty);
						}
						return true;
					}
					break;

				case MainConnectionType.Lan:
					if (this.VpnConfiguration.AutoConnectOnLan && CanAutoConnect(false))
					{
						if (NeedAutoConnect != null)
						{
							NeedAutoConnect(this, EventArgs.Empty);
						}
						return true;
					}
					break;
			}

			return false;
		}

		private Boolean CurrentClientIsInState(ConnectionState connectionState)
		{
			IVpnClient vpnClient = this.Current;
			TransitionsStates<ConnectionState> connectionTransitionsStates = ConnectionErrorsHandler.GetTransitions();

			// True only while the monitor's active transitions begin with this state and the
			// client still reports it; the same client state with the other transition set active
			// does not count.
			return connectionTransitionsStates != null &&
				connectionTransitionsStates.InitialState == connectionState &&
				vpnClient != null && vpnClient.State == connectionState;
		}

		/// <summary>
		/// Indicates whether auto disconnect is allowed.
		/// </summary>
		private Boolean CanAutoDisconnect()
		{
			if (CurrentClientIsInState(ConnectionState.DisconnectionRequested))
			{
				TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto disconnect denied: disconnection in progress");
				return false;
			}
			
			// Auto disconnect applies only after this service has started a connection at least
			// once, so a tunnel that was never started here is left alone.
			return Current != null
				&& Current.State != ConnectionState.Disconnected
				&& IsConnectionInitiated;
		}

		/// <summary>
		/// Indicates whether auto connect is allowed.
		/// </summary>
		private Boolean CanAutoConnect(Boolean isUnsolicited)
		{
			// CheckingCanConnect stays true for the whole check, which can last the full url
			// timeout, and the finally block clears it on every return path.
			this.CheckingCanConnect = true;
			try
			{
				if (Current == null)
				{
					TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto connection denied: Current Vpn client is null");
					return false;
				}

				// Unsolicited changes are refused only when the setting restricts auto connect to
				// internal actions. The Lan case always passes false, so this rule never applies
				// there.
				if (isUnsolicited && DORLATO.Dashboard.Library.Properties.VpnSettings.Default.AutoConnectOnlyForInternalActions)
				{
					TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto connection denied: AutoConnectOnlyForInternalActions");
					return false;
				}

				if (CurrentClientIsInState(ConnectionState.Connecting))
				{
					TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto connection denied: connection in progress");
					return false;
				}
				if (IsCurrentConnected())
				{
					TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto connection denied: current vpn client connected");
					return false;
				}

				/* Checks that no disqualifying IP address is used */
				if (UnauthorizedIpAddressUsed(VpnConfiguration.IPRegex))
				{
					TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto connection denied: IP disqualified by {0}", VpnConfiguration.IPRegex);
					return false;
				}

				Boolean result;

				/* Checks the ping host */
				result = ValidateCannotConnect();
				if (!result)
					return false;

				result = ValidateCanConnect(true);
				if (!result)
				{
					if (NoConnectivityFound != null)
						NoConnectivityFound(this, EventArgs.Empty);

					return false;
				}

				// The connected and null checks are repeated because the url check can take a long
				// time, during which another path may have connected or unselected the client.
				if (IsCurrentConnected())
				{
					TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto connection denied: current vpn client connected");
					return false;
				}

				if (Current == null)
				{
					TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "Auto connection denied: Current Vpn client is null");
					return false;
				}

				return result;
			}
			finally
			{
				this.CheckingCanConnect = false;
			}
		}

		/// <summary>
		/// This method validates that a client can (or not) connect, when using the current network.
		/// It is very slow (test connectivity), its timeout parameters can be found in the settings.
		/// This method must not be used outside its intended context.
		/// </summary>
		private Boolean ValidateCanConnect()
		{
			this.CheckingCanConnect = true;
			try
			{
				return ValidateCanConnect(false);
			}
			finally
			{
				this.CheckingCanConnect = false;
			}
		}

		/// <summary>
		/// Determines whether any of the currently managed adapters match the specified regular expression.
		/// </summary>
		private Boolean UnauthorizedIpAddressUsed(String ipRegEx)
		{
			/* If no IP regular expression in configuration, check always passes */
			if (String.IsNullOrEmpty(ipRegEx))
			{
				return false;
			}

			/* Searches for adapter that matches configuration regular expression */
			return GetRoutingHelper().AllAdapters.LoopUntil(MatchesUnauthorizedIpAddress, ipRegEx, true);
		}

		/// <summary>
		/// Determines whether adapter has received any IP address that matches the specified regular expression.
		/// </summary>
		private Boolean MatchesUnauthorizedIpAddress(KeyValuePair<int, Adapter> adapterKvpValue, String ipRegEx)
		{
			if (adapterKvpValue.Value.OperationalStatus == OperationalStatus.Up
				&& adapterKvpValue.Value.IPProperties != null)
			{
				foreach (var ip in adapterKvpValue.Value.IPProperties.UnicastAddresses)
				{
					var ipString = ip.Address.ToString();

					/* matches ipRegEx, we disqualify right now */
					if (RegexHelper.IsRegexMatch(ipString, ipRegEx))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks the ping host against the configured expectation.
		/// </summary>
		private Boolean ValidateCannotConnect() 
		{
			if (String.IsNullOrEmpty(VpnConfiguration.CheckPingHost))
			{
				return true;
			}

			Boolean pingFailure = PingFailure(VpnConfiguration.CheckPingHost);

			// CheckPingFailures flips the meaning of the ping: when false, connecting is allowed
			// only if the host answers; when true, only if it does not. With
			// CheckPingFailures=false and a successful ping (true), false ^ true gives true, so
			// connecting is allowed.
			Boolean CanConnect = VpnConfiguration.CheckPingFailures ^ pingFailure;
			TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, "ValidateCannotConnect " + CanConnect);
			return CanConnect;
		}

		/// <summary>
		/// Pings a host and indicates whether it replied successfully.
		/// </summary>
		private Boolean PingFailure(String host)
		{
			try
			{
				TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch17, "PingFailure " + host);

				Ping ping = new Ping();
				PingReply pingReply = ping.Send(host);

				TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch17, "PingFailure " + pingReply.Status);

				// Despite the method name, this returns true when the host replied and false on
				// any other status or exception, which is why ValidateCannotConnect combines it
				// with CheckPingFailures by exclusive or.
				return pingReply.Status == IPStatus.Success;
			}
			catch (Exception ex)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch17, ex);
				return false;
			}
		}

		/// <summary>
		/// Checks connectivity through the configured url until it succeeds or the global timeout elapses,
		/// raising the captive portal events while the check fails.
		/// </summary>
		private Boolean ValidateCanConnect(Boolean ignoreErrors)
		{
			String url = GetConnectivityCheckUrl();
			if (String.IsNullOrEmpty(url))
			{
				return true;
			}

			String expectedContent = VpnConfiguration.CheckConnectivityContent;
			Boolean isPublic = VpnConfiguration.CheckConnectivityIsPublic;
			CancelElementEventArgs<CaptivePortalInfo> captivePortalArgs = null;

			try
			{
				Stopwatch stopwatch = Stopwatch.StartNew();
				// The loop retries until CheckUrlGlobalTimeout elapses, sleeping
				// CheckUrlWaitPeriod between attempts; the total time can go beyond the global
				// timeout by up to one download timeout plus one wait period.
				while (stopwatch.Elapsed < DORLATO.Dashboard.Library.Properties.VpnSettings.Default.CheckUrlGlobalTimeout)
				{
					try
					{
						Uri responseUri;
						if (CheckUrl(url, expectedContent, isPublic, out responseUri))
						{
							return true;
						}

						// Any failed check is treated as a possible captive portal. One args
						// instance is reused across attempts, so a listener sees the same object
						// updated with the latest ResponseUri and progress.
						if (CaptivePortalDetected != null)
						{
							if (captivePortalArgs == null)
							{
								captivePortalArgs = new CancelElementEventArgs<CaptivePortalInfo>(new CaptivePortalInfo() { OriginalUrl = url });
							}

							captivePortalArgs.Element.ResponseUri = responseUri;
							CaptivePortalDetected(this, captivePortalArgs);

							// A listener can set Cancel to stop waiting; false is returned at
							// once, and CaptivePortalDetectionEnd still fires from the finally
							// block.
							if (captivePortalArgs.Cancel)
							{
								return false;
							}
						}
					}
					catch (Exception ex)
					{
						TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, ex);
						// With ignoreErrors false (the manual connect path), the first download
						// exception ends the check and is rethrown; with ignoreErrors true (auto
						// connect), exceptions just count as a failed attempt and the loop goes
						// on.
						if (!ignoreErrors)
						{
							throw;
						}
					}

					// Progress is only reported once a portal event has been raised.
					// CurrentProgress and MaximumProgress are both in milliseconds, so they
					// compare directly.
					if (captivePortalArgs != null)
					{
						captivePortalArgs.Element.CurrentProgress = stopwatch.ElapsedMilliseconds;
						captivePortalArgs.Element.MaximumProgress = DORLATO.Dashboard.Library.Properties.VpnSettings.Default.CheckUrlGlobalTimeout.TotalMilliseconds;
					}

					Thread.Sleep(DORLATO.Dashboard.Library.Properties.VpnSettings.Default.CheckUrlWaitPeriod);
				}
			}
			finally
			{
				// End is raised only when a detection event was raised, whatever way the loop
				// exits: success, cancel, timeout or exception.
				if (CaptivePortalDetectionEnd != null && captivePortalArgs != null)
				{
					CaptivePortalDetectionEnd(this, captivePortalArgs);
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the url used to check connectivity.
		/// </summary>
		private String GetConnectivityCheckUrl()
		{
			// The profile gateway is used only when that option is set and a profile is selected;
			// otherwise the configured url is used, and an empty result turns the connectivity
			// check off.
			if (VpnConfiguration.CheckConnectivityUsingVpnGateway && Current != null && Current.Profile != null)
			{
				return Current.Profile.Gateway;
			}

			return VpnConfiguration.CheckConnectivityUrl;
		}

		/// <summary>
		/// Downloads the specified url and checks that its content holds the expected content.
		/// </summary>
		private Boolean CheckUrl(String url, String expectedContent, Boolean isPublic, out Uri responseUri)
		{
			if (String.IsNullOrEmpty(url))
			{
				responseUri = null;
				return true;
			}

			Uri uri = new Uri(url);
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch17, StringResolver.GetString(-940360366), uri);

			// With isPublic set, a url whose host is private counts as a failed check without any
			// request, and the original uri is reported as the response uri.
			if (isPublic && IPHelper.IsPrivateHost(uri.Host))
			{
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch17, StringResolver.GetString(-940360329), uri.Host);
				responseUri = uri;
				return false;
			}

			String content = DownloadWithSchemeFallback(uri, out responseUri);
			// A null expected content accepts any response, even a null body; an empty string also
			// matches any non-null content, because Contains of an empty string is true.
			Boolean result = expectedContent == null || (content != null && content.Contains(expectedContent));
			TraceWriter.WriteLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch17, StringResolver.GetString(-940360049) + result);
			return result;
		}

		/// <summary>
		/// Downloads the specified uri, retrying with another scheme on port 80 when it fails.
		/// </summary>
		private static String DownloadWithSchemeFallback(Uri uri, out Uri responseUri)
		{
			try
			{
				responseUri = uri;
				return DownloadContent(uri);
			}
			catch
			{
				// Only a url with one specific scheme is retried; any other scheme rethrows the
				// first failure unchanged.
				if (!String.Equals(uri.Scheme, StringResolver.GetString(-940360020), StringComparison.CurrentCultureIgnoreCase))
				{
					throw;
				}

				try
				{
					// The retry forces port 80 together with the other scheme. If the retry also
					// fails, its exception is discarded and the original one is rethrown.
					responseUri = ReplaceScheme(uri, StringResolver.GetString(-940359976), 80);
					return DownloadContent(responseUri);
				}
				catch
				{
				}

				throw;
			}
		}

		/// <summary>
		/// Builds a copy of the uri with the specified scheme and port.
		/// </summary>
		private static Uri ReplaceScheme(Uri uri, String scheme, int port)
		{
			UriBuilder uriBuilder = new UriBuilder(uri);
			uriBuilder.Scheme = scheme;
			uriBuilder.Port = port;
			return uriBuilder.Uri;
		}

		/// <summary>
		/// Downloads the content of the specified uri.
		/// </summary>
		private static String DownloadContent(Uri uri)
		{
			IWebHelper webHelper = Factory.Instance.Helpers.CreateWebHelper();
			WebRequestOptions options = new WebRequestOptions()
			{
				FollowRedirections = true,
				Timeout = DORLATO.Dashboard.Library.Properties.VpnSettings.Default.CheckUrlTimeout
			};

			return webHelper.DownloadData(uri.ToString(), options);
		}

		#endregion Methods - Public - Connectivity

		#region Methods - Public - Connection

		/// <summary>
		/// Disconnects the current client.
		/// </summary>
		public void DisconnectCurrent()
		{
			DisconnectCurrent(false);
		}

		/// <summary>
		/// Disconnects the current client, and waits until this disconnection operation terminates.
		/// </summary>
		public void DisconnectCurrentAndWait()
		{
			DisconnectCurrent(true);
		}

		/// <summary>
		/// Indicates whether a client is connected.
		/// </summary>
		public Boolean IsCurrentConnected()
		{
			return Current != null && Current.State == ConnectionState.Connected;
		}

		/// <summary>
		/// Connects the current client.
		/// </summary>
		public void ConnectCurrent()
		{
			ConnectCurrent(false);
		}

		/// <summary>
		/// Connects the current client, and waits until this connection operation terminates.
		/// </summary>
		public void ConnectCurrentAndWait()
		{
			ConnectCurrent(true);
		}

		/// <summary>
		/// Disconnects the current client.
		/// </summary>
		/// <param name="waitUntilTerminated">Indicates whether the disconnection should be processed synchronously.</param>
		private void DisconnectCurrent(Boolean waitUntilTerminated)
		{
			ManageConnectivityAsynchronously(TryDisconnectCurrent, disconnectedEvent, waitUntilTerminated, DisconnectionTimeout, DisconnectionError);
		}

		/// <summary>
		/// Connects the current client.
		/// </summary>
		/// <param name="waitUntilTerminated">Indicates whether the connection should be processed synchronously</param>
		private void ConnectCurrent(Boolean waitUntilTerminated)
		{
			ManageConnectivityAsynchronously(TryConnectCurrent, connectedEvent, waitUntilTerminated, ConnectionTimeout, ConnectionError);
		}

		/// <summary>
		/// Executes the supplied connectivity logic once for the lock object, then waits for its end or reports its failure.
		/// </summary>
		/// <param name="connectionDelegate">Supplied logic</param>
		/// <param name="lockObject">Object used to execute the logic once at a time</param>
		/// <param name="waitUntilTerminated">Whether to wait until the operation terminates</param>
		/// <param name="timeout">The timeout used when waiting</param>
		/// <param name="errorHandler">Procedure to execute on error</param>
		private void ManageConnectivityAsynchronously(Function<EventWaitHandle, ActionStatus> connectionDelegate, object lockObject, Boolean waitUntilTerminated, TimeSpan timeout, Procedure<ActionStatus> errorHandler)
		{
			// The wait handle exists only in synchronous mode; in asynchronous mode null is passed
			// to the monitor, and WaitOne is only reached when waitUntilTerminated is true.
			ManualResetEvent eventResult = waitUntilTerminated ? new ManualResetEvent(false) : null;
			ActionStatus connectionStatus = ActionStatus.Unknown;

			Procedure taskDelegate = delegate ()
			{
				connectionStatus = connectionDelegate(eventResult);
			};

			try
			{
				// ExecuteOnce returns false when another operation on the same lock object is
				// already running; the request is then dropped silently, with no error handler
				// call and no wait.
				Boolean executed = this.GetTaskManager().ExecuteOnce(lockObject, taskDelegate);
				if (!executed)
				{
					return;
				}

				// connectionStatus is set inside taskDelegate, so this check relies on ExecuteOnce
				// having run the delegate before returning true; if the delegate were deferred,
				// the status would still be Unknown here and the error path would be taken.
				if (connectionStatus == ActionStatus.Successful)
				{
					if (waitUntilTerminated)
					{
						// The wait ends either when the state monitor signals eventResult or after
						// the timeout, and the outcome is not checked; callers cannot tell a
						// timeout from a completed transition.
						eventResult.WaitOne(timeout);
					}
				}
				else
				{
					// The monitor started by TryConnectCurrent or TryDisconnectCurrent is stopped
					// before the error is reported, so it does not keep waiting on a transition
					// that the client call never began.
					ConnectionErrorsHandler.Stop();

					errorHandler(connectionStatus);
				}
			}
			catch
			{
				// Any exception, including the VpnClientException thrown when the connectivity
				// check fails, is reported as Failed to listeners and then rethrown to the caller.
				errorHandler(ActionStatus.Failed);
				throw;
			}
		}

		/// <summary>
		/// Tries to disconnect the current client while monitoring the disconnection.
		/// </summary>
		private ActionStatus TryDisconnectCurrent(EventWaitHandle eventResult)
		{
			// The monitor must be started before the client call, so a state change raised during
			// Disconnect is already observed against the disconnection transitions.
			ConnectionErrorsHandler.Start(BeforeDisconnectionTransitionsStates, DisconnectionTimeout, eventResult);

			return DisconnectCurrentClient();
		}

		/// <summary>
		/// Processes the error that had occurred after the tentative of disconnection.
		/// </summary>
		private void DisconnectionError(ActionStatus status)
		{
			if (DisconnectionCallUnsuccessful != null)
			{
				DisconnectionCallUnsuccessful(this, new ElementEventArgs<ActionStatus>(status));
			}
		}

		/// <summary>
		/// Tries to connect the current client while monitoring the connection.
		/// </summary>
		private ActionStatus TryConnectCurrent(EventWaitHandle eventResult)
		{
			// This is set before the attempt and is never reset in the code shown, so once any
			// connection has been attempted, CanAutoDisconnect depends only on the client state.
			this.IsConnectionInitiated = true;
			// Started before ConnectCurrentClient, which can throw during the connectivity check;
			// the throw then goes through the catch in ManageConnectivityAsynchronously, which
			// does not stop the monitor.
			ConnectionErrorsHandler.Start(BeforeConnectionTransitionsStates, ConnectionTimeout, eventResult);

			return ConnectCurrentClient();
		}

		/// <summary>
		/// Processes the error that had occurred after a failed tentative of connection.
		/// </summary>
		private void ConnectionError(ActionStatus status)
		{
			if (ConnectionCallUnsuccessful != null)
			{
				ConnectionCallUnsuccessful(this, new ElementEventArgs<ActionStatus>(status));
			}
		}

		#endregion Methods - Public - Connection

		#region IPersistentElement Members

		public void Delete()
		{
			this.GetPersistentConfiguration().Delete();
		}

		public void Load()
		{
			this.GetPersistentConfiguration().Load();
		}

		public void Save()
		{
			this.GetPersistentConfiguration().Save();
		}

		Object IPersistentElement.GetElement()
		{
			return this.GetPersistentConfiguration().Element;
		}

		#endregion IPersistentElement Members

		#region IVpnService Members

		public MainConnectionType? GetTrafficConnectionType(IEnumerable<string> serversHost = null)
		{
			if (serversHost == null)
			{
				serversHost = DORLATO.Dashboard.Library.Properties.VpnSettings.Default.KnownConnectionHosts;
			}

			if (serversHost == null)
			{
				return null;
			}

			// A false result means no host could be resolved, so the type is unknown and null is
			// returned. True with a null adapter means a host resolved but no route matched, which
			// maps to Unknown.
			if (!TryGetRouteForHosts(serversHost, out Adapter adapter))
			{
				return null;
			}

			if (adapter == null)
			{
				return MainConnectionType.Unknown;
			}

			if (adapter.Equals(GetRoutingHelper().WifiAdapter))
			{
				return MainConnectionType.Wifi;
			}

			if (adapter.Equals(GetRoutingHelper().RasAdapter) || adapter.Equals(GetRoutingHelper().NdisAdapter))
			{
				return MainConnectionType.Data;
			}

			if (GetLanService().CurrentConnection != null &&
				adapter.Equals(GetLanService().CurrentConnection.AdapterInfo))
			{
				/* Ethernet connection state */
				return MainConnectionType.Lan;
			}

			return MainConnectionType.Other;
		}

		private bool TryGetRouteForHosts(IEnumerable<string> serversHost, out Adapter adapter)
		{
			bool hostFound = false;

			foreach (string serverHost in serversHost)
			{
				try
				{
					IPAddress[] ipAddresses = IPHelper.GetAddresses(serverHost);
					// The host counts as found as soon as resolution succeeds, even with no
					// addresses returned; resolution exceptions are traced and the next host is
					// tried.
					hostFound = true;

					if (ipAddresses.Length > 0)
					{
						adapter = FindAdapterForAddresses(ipAddresses);
						if (adapter != null)
						{
							return true;
						}
					}
				}
				catch (Exception ex)
				{
					TraceWriter.WriteException(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, ex);
				}
			}

			adapter = null;
			return hostFound;
		}

		/// <summary>
		/// Finds the network interface that allows to connect to any of the specified addresses.
		/// </summary>
		/// <param name="remoteAddresses">Ip addresses</param>
		/// <returns>Network interface</returns>
		public Adapter FindAdapterForAddresses(IList<IPAddress> remoteAddresses)
		{
			List<RouteInfo> routes = GetRoutingHelper().GetRoutes();
			foreach (RouteInfo route in routes)
			{
				// Only routes whose destination equals one of the addresses exactly are matched,
				// and the first route listed with a known interface index wins.
				if (remoteAddresses.Contains(route.Destination))
				{
					if (GetRoutingHelper().AllAdapters.TryGetValue(route.InterfaceIndex, out Adapter adapter))
					{
						TraceWriter.WriteFormattedLine(TraceWriterLevel.Debug, DiagnosticSwitches.DiagnosticSwitch17, "Found host {0} on remote interface {1} ({2})",
							route.Destination, route.InterfaceIndex, adapter.FriendlyName);

						return adapter;
					}
				}
			}

			return null;
		}

		#endregion IVpnService Members
	}
}
