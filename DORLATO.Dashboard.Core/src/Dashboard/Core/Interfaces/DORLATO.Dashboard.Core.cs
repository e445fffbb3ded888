/*
 * Declares the contracts the dashboard's parts are written against: thread queueing and timeouts,
 * UI culture and resources, updates, usage, VPN and Wi-Fi control, hotspot login, web transfers,
 * windows, AT-command SIM helpers and operator configuration. No behaviour lives here; members are
 * signatures, events and one enum. Parts are wired by assignment through settable properties, for
 * example IUICultureHelper.ThreadsHelper, IATHelper.SimExecutor and IVpnProfile.VpnClient, so one
 * object graph is built by setting these links. Most services derive from IService, several from
 * IRefreshService, and IATSimHelper exposes the other AT helpers as get-only properties.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
	/// <summary>
	/// Puts thread queueing, a settable culture, per-thread culture registration and an
	/// unhandled-exception event behind one object. IUICultureHelper holds one of these through its
	/// settable ThreadsHelper property, which is the only link between the two contracts.
	/// </summary>
	public interface IThreadsHelper 
	{
		System.Globalization.CultureInfo CurrentCulture { get; set; }
		bool RaiseExceptions { get; set; }
		/// <summary>
		/// Handlers receive ThreadExceptionEventArgs, whose Exception property holds the error.
		/// OnUnhandledException is public on the interface, so code outside the helper can pass it
		/// an exception directly.
		/// </summary>
		event System.Threading.ThreadExceptionEventHandler UnhandledException;
		bool QueueShortRunning(DORLATO.Dashboard.Core.Common.Procedure procedure);
		/// <summary>
		/// A Thread's ApartmentState can only be set before the thread starts; setting it later
		/// throws. That is why the state comes in as an argument and is not changed on the returned
		/// Thread. The Thread result lets a caller test IsAlive or Join it, while QueueShortRunning
		/// gives back only a bool.
		/// </summary>
		System.Threading.Thread QueueLongRunning(DORLATO.Dashboard.Core.Common.Procedure procedure, System.Threading.ApartmentState state);
		void OnUnhandledException(System.Exception e);
		void TraceThreadsDebugInfo();
		void RegisterCurrentThreadForCultureChanges();
		void UnregisterCurrentThreadForCultureChanges();
		/// <summary>
		/// Returns IDisposable so a region fits a using block and ends at Dispose even when the
		/// body throws. WaitForCriticalThreadsRegions takes no argument, so it acts on whatever
		/// regions the implementation keeps, not on a handle the caller passes.
		/// </summary>
		System.IDisposable CreateCriticalThreadRegion();
		void WaitForCriticalThreadsRegions();
	}
	public interface ITimeoutMethodHelper 
	{
		/// <summary>
		/// Generic over TResult so the function's value comes back typed. RunTimeoutProcedure below
		/// is the void form with the same TimeSpan first argument.
		/// </summary>
		TResult RunTimeoutFunction<TResult>(System.TimeSpan timeout, DORLATO.Dashboard.Core.Common.Function<TResult> function);
		void RunTimeoutProcedure(System.TimeSpan timeout, DORLATO.Dashboard.Core.Common.Procedure procedure);
		/// <summary>
		/// Pause and Resume take no arguments and return nothing, so the caller must keep the calls
		/// paired. Nothing at compile time links a Pause to a later Resume.
		/// </summary>
		void PauseCurrentThreadTimeoutsContexts();
		void ResumeCurrentThreadTimeoutsContexts();
	}
	public interface ITraceHelper 
	{
		void WriteLine(string message);
	}
	public interface IUICultureHelper 
	{
		/// <summary>
		/// The property has no setter but is typed IList, so whether the list itself accepts
		/// changes depends on the instance an implementation returns.
		/// </summary>
		System.Collections.Generic.IList<System.Globalization.CultureInfo> Cultures { get; }
		System.Globalization.CultureInfo CurrentCultureInfo { get; set; }
		DORLATO.Dashboard.Core.Interfaces.IThreadsHelper ThreadsHelper { get; set; }
		event System.EventHandler CurrentCultureInfoChanged;
		/// <summary>
		/// Takes and returns a CultureInfo, so its result may be another instance than its input;
		/// callers should keep the returned value.
		/// </summary>
		System.Globalization.CultureInfo CoerceValue(System.Globalization.CultureInfo value);
		/// <summary>
		/// Register and TryRegister have the same parameters and both return void, so a caller gets
		/// nothing back from either. How they differ is decided by implementations.
		/// </summary>
		void Register(System.Resources.ResourceManager resourceManager, string name);
		void TryRegister(System.Resources.ResourceManager resourceManager, string name);
		System.Resources.ResourceManager GetResourceManager(string name);
		/// <summary>
		/// Looks up in two steps: the manager name chooses a ResourceManager, the same kind of
		/// string key that Register and GetResourceManager take, and resourceName then picks the
		/// entry inside it.
		/// </summary>
		string GetResourceString(string resourceManagerName, string resourceName);
	}
	/// <summary>
	/// The constraint ties T to UpdateInfo, so every update event hands handlers the concrete
	/// update type. IUsersAwareService already brings in IRefreshService and IService, so
	/// implementers satisfy a single combined member set.
	/// </summary>
	public interface IUpdaterService<T> : DORLATO.Dashboard.Core.Interfaces.IUsersAwareService, DORLATO.Dashboard.Core.Interfaces.IRefreshService, DORLATO.Dashboard.Core.Interfaces.IService
		where T : DORLATO.Dashboard.Core.BusinessEntities.Updates.UpdateInfo
	{
		bool IsUpdating { get; }
		DORLATO.Dashboard.Core.Interfaces.IServices Services { get; set; }
		/// <summary>
		/// NewVersionFound uses VersionEventArgs&lt;T&gt;, while UpdateSucceeded and UpdateEnded
		/// share UpdateEventArgs&lt;T&gt;. One handler method can therefore serve both of the
		/// update events.
		/// </summary>
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.VersionEventArgs<T>> NewVersionFound;
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<T>> UpdateSucceeded;
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<T>> UpdateEnded;
		void Initialize();
	}
	public interface IUrlDecoratorService : DORLATO.Dashboard.Core.Interfaces.IService
	{
		void Initialize();
		string Decorate(string url);
	}
	public interface IUrlDecoratorUpdater : DORLATO.Dashboard.Core.Interfaces.IService
	{
		string ServiceUrl { get; set; }
		void Initialize();
		/// <summary>
		/// Unlike IUrlDecoratorService.Decorate, this Decorate adds an isUserInitiated flag, and
		/// the interface has a settable ServiceUrl. The two interfaces share no base but IService,
		/// so neither can stand in for the other.
		/// </summary>
		string Decorate(string url, bool isUserInitiated);
	}
	public interface IUsageService : DORLATO.Dashboard.Core.Interfaces.IService
	{
		/// <summary>
		/// DongleService is settable, so the usage service is connected to its dongle source by
		/// assignment. Usage and UsageOptions are get-only.
		/// </summary>
		DORLATO.Dashboard.Core.Interfaces.IDongleService DongleService { get; set; }
		DORLATO.Dashboard.Core.BusinessEntities.Usage.Usage Usage { get; }
		DORLATO.Dashboard.Core.BusinessEntities.Usage.UsageOptions UsageOptions { get; }
		void Initialize();
		void SaveOptions();
	}
	public interface IUserAccountHelper 
	{
		bool IsAdminProcess();
		bool IsUserInAdminGroup();
	}
	public interface IUserNumber 
	{
		// Properties
		string Number { get; set; }
		/// <summary>
		/// Has no setter, so a caller holding only IUserNumber cannot assign the formatted text
		/// directly.
		/// </summary>
		string FormattedNumber { get; }
	}
	public interface IUsersAwareService : DORLATO.Dashboard.Core.Interfaces.IRefreshService, DORLATO.Dashboard.Core.Interfaces.IService
	{
		bool CheckImmediateQuickRefresh { get; set; }
		bool CheckQuickRefresh { get; set; }
		event System.EventHandler RefreshRejected;
		/// <summary>
		/// RefreshForbidden carries a RefreshConstraint while RefreshRejected passes plain
		/// EventArgs. ElementEventArgs comes from DORLATO.DashBoard, with a capital B. C# names are
		/// case-sensitive, so that namespace is separate from DORLATO.Dashboard.
		/// </summary>
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.RefreshConstraint>> RefreshForbidden;
	}
	public interface IVCardHelper 
	{
		/// <summary>
		/// Returns an array from one string, so a single vCard text can yield several contacts.
		/// Serialize goes the other way from any IEnumerable, a one-element array included.
		/// </summary>
		DORLATO.Dashboard.Core.BusinessEntities.PhoneContact[] Deserialize(string contact);
		string Serialize(System.Collections.Generic.IEnumerable<DORLATO.Dashboard.Core.BusinessEntities.PhoneContact> contact);
	}
	public interface IValidatedElement 
	{
		bool IsValid { get; }
	}
	public interface IVpnClient 
	{
		// Properties
		DORLATO.Dashboard.Core.BusinessEntities.ConnectionState State { get; }
		/// <summary>
		/// CanHaveStates and State sit side by side, and IVpnProfile also has its own State, so a
		/// client and each of its profiles can report a ConnectionState.
		/// </summary>
		bool CanHaveStates { get; }
		DORLATO.Dashboard.Core.Interfaces.IVpnService VpnService { get; set; }
		DORLATO.Dashboard.Core.BusinessEntities.VpnType TypeInfo { get; set; }
		DORLATO.Dashboard.Core.Interfaces.IVpnProfile Profile { get; }
		string Logo { get; }
		// Events
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.VpnUnchangedState>> TransientStateUnchanged;
		event System.EventHandler StateChanged;
		// Methods
		bool TryInitializeThenSelectAProfile();
		bool TrySelectProfile(string key);
		/// <summary>
		/// The key comes back through the out parameter as a string, the same type the key overload
		/// accepts. A profile selected once can therefore be selected again later by key alone.
		/// </summary>
		bool TrySelectProfile(DORLATO.Dashboard.Core.Interfaces.IVpnProfile profile, out string key);
		void Initialize();
		void CheckForAdapter();
		/// <summary>
		/// Connect and Disconnect return an ActionStatus directly. By contrast,
		/// IVpnService.ConnectCurrent and DisconnectCurrent return void; there the
		/// ActionStatus-typed outlets are the ConnectionCallUnsuccessful and
		/// DisconnectionCallUnsuccessful events.
		/// </summary>
		DORLATO.Dashboard.Core.BusinessEntities.ActionStatus Disconnect();
		DORLATO.Dashboard.Core.BusinessEntities.ActionStatus Connect();
		DORLATO.Dashboard.Core.Interfaces.IVpnProfile CreateNewProfile();
		/// <summary>
		/// Receives both the old and the new profile, so an implementation can find the stored
		/// entry through the old one. Since profiles are cloneable, a caller can edit a copy and
		/// pass the original as oldProfile.
		/// </summary>
		void UpdateProfile(DORLATO.Dashboard.Core.Interfaces.IVpnProfile oldProfile, DORLATO.Dashboard.Core.Interfaces.IVpnProfile newProfile);
		void Delete(DORLATO.Dashboard.Core.Interfaces.IVpnProfile profile);
	}
	/// <summary>
	/// The out modifier makes T covariant: a client typed on a derived profile class converts to
	/// one typed on its base profile class. This is allowed because T appears only in the getter.
	/// The T-typed Profile hides the base IVpnProfile Profile, so callers reached through the
	/// non-generic interface see the IVpnProfile form.
	/// </summary>
	public interface IVpnClient<out T> : DORLATO.Dashboard.Core.Interfaces.IVpnClient
		where T : class, DORLATO.Dashboard.Core.Interfaces.IVpnProfile, new()
	{
		T Profile { get; }
	}
	/// <summary>
	/// Each profile points back to its client through the settable VpnClient, while
	/// IVpnClient.Profile points forward. The two sides must be kept in step. ICloneable here is
	/// the generic one from this namespace, distinct from System.ICloneable.
	/// </summary>
	public interface IVpnProfile : DORLATO.Dashboard.Core.Interfaces.IValidatedElement, DORLATO.Dashboard.Core.Interfaces.ICloneable<DORLATO.Dashboard.Core.Interfaces.IVpnProfile>
	{
		DORLATO.Dashboard.Core.Interfaces.IVpnClient VpnClient { get; set; }
		string Name { get; set; }
		DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo Device { get; }
		DORLATO.Dashboard.Core.BusinessEntities.ConnectionState State { get; }
		string Gateway { get; }
		event System.EventHandler StateChanged;
	}
	public interface IVpnService : DORLATO.Dashboard.Core.Interfaces.IService
	{
		DORLATO.Dashboard.Core.Interfaces.IVpnClient Current { get; }
		DORLATO.Dashboard.Core.Interfaces.IThreadSafeList<DORLATO.Dashboard.Core.Interfaces.IVpnClient> VpnClients { get; }
		DORLATO.Dashboard.Core.Interfaces.IThreadSafeList<DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo> Devices { get; }
		DORLATO.Dashboard.Core.BusinessEntities.Vpn.VpnConfiguration VpnConfiguration { get; }
		bool CheckingCanConnect { get; }
		DORLATO.Dashboard.Core.Interfaces.IPlugin MainUIVpnPlugin { get; set; }
		event System.EventHandler CurrentClientChanged;
		event System.EventHandler SupportedClientsChanged;
		event System.EventHandler NeedAutoConnect;
		event System.EventHandler NeedAutoDisconnect;
		event System.EventHandler Connecting;
		event System.EventHandler Disconnecting;
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.VpnUnchangedState>> TransientStateUnchanged;
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.DisconnectionEventArgs> Disconnected;
		event System.EventHandler NoConnectivityFound;
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.ActionStatus>> ConnectionCallUnsuccessful;
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.ActionStatus>> DisconnectionCallUnsuccessful;
		/// <summary>
		/// The two captive-portal events share CancelElementEventArgs&lt;CaptivePortalInfo&gt;, the
		/// same args family that the Navigating events in IWebHelper and IWisprService use with a
		/// Uri.
		/// </summary>
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.CancelElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.Vpn.CaptivePortalInfo>> CaptivePortalDetected;
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.CancelElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.Vpn.CaptivePortalInfo>> CaptivePortalDetectionEnd;
		void Initialize();
		DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo GetSpecificDevice(string DevicePartName);
		/// <summary>
		/// hosts defaults to null, so callers may leave it out. The nullable result gives a no-type
		/// case that is distinct from every MainConnectionType value.
		/// </summary>
		DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType? GetTrafficConnectionType(System.Collections.Generic.IEnumerable<string> hosts = null);
		/// <summary>
		/// Takes the same MainConnectionType that GetTrafficConnectionType yields once its null
		/// case is excluded, along with an isUnsolicited flag.
		/// </summary>
		bool HandleConnection(DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType mainConnectionType, bool isUnsolicited);
		void AddType(DORLATO.Dashboard.Core.BusinessEntities.VpnType type);
		/// <summary>
		/// AddType returns void but RemoveType returns bool, so a removal has a result the caller
		/// can test while an addition has none.
		/// </summary>
		bool RemoveType(DORLATO.Dashboard.Core.BusinessEntities.VpnType type);
		bool TrySelectProfile(DORLATO.Dashboard.Core.Interfaces.IVpnClient client, DORLATO.Dashboard.Core.Interfaces.IVpnProfile profile);
		void DisconnectCurrent();
		/// <summary>
		/// Connect and disconnect each come as a plain and an AndWait form, all four void. The
		/// signatures are identical, so only the names tell them apart; nothing in the types
		/// enforces blocking.
		/// </summary>
		void DisconnectCurrentAndWait();
		void ConnectCurrent();
		void ConnectCurrentAndWait();
		bool IsCurrentConnected();
		void DeleteProfile(DORLATO.Dashboard.Core.Interfaces.IVpnProfile profile);
		/// <summary>
		/// Matches by manufacturer, with partialMatch choosing the matching mode, and returns a
		/// list. GetSpecificDevice instead takes part of a device name and returns one DeviceInfo.
		/// </summary>
		System.Collections.Generic.IList<DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo> GetDevices(string manufacturer, bool partialMatch);
	}
	public interface IWaitingCallback 
	{
		void Call();
	}
	/// <summary>
	/// AddFile returns one Guid per queued file before DownloadFiles runs the queue.
	/// DownloadFileCompleted and DownloadAllFilesCompleted use AsyncCompletedEventHandler, whose
	/// args expose Error, Cancelled and UserState.
	/// </summary>
	public interface IWebClient 
	{
		// Properties
		bool AutoProxyForbidden { get; set; }
		bool RetryWithoutProxy { get; set; }
		System.Net.ICredentials Credentials { get; set; }
		System.Net.WebHeaderCollection Headers { get; }
		System.Net.CookieContainer CookieContainer { get; set; }
		DORLATO.Dashboard.Core.Interfaces.IFilesHelper FilesHelper { get; set; }
		/// <summary>
		/// Nullable, so null is a setting of its own, apart from every TimeSpan including
		/// TimeSpan.Zero.
		/// </summary>
		System.Nullable<System.TimeSpan> Timeout { get; set; }
		bool IsBusy { get; }
		// Events
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.ProgressEventArgs> DownloadProgressChanged;
		event System.ComponentModel.AsyncCompletedEventHandler DownloadFileCompleted;
		event System.ComponentModel.AsyncCompletedEventHandler DownloadAllFilesCompleted;
		event System.EventHandler CancelDownloadRequested;
		// Methods
		void ClearFiles();
		System.Guid AddFile(string url, string fileName);
		void DownloadFiles();
		byte[] DownloadData(System.Uri uri);
		/// <summary>
		/// Both DownloadData and UploadData have an overload with an out WebHeaderCollection for
		/// the response headers; the shorter overload returns only the body bytes.
		/// </summary>
		byte[] DownloadData(System.Uri uri, out System.Net.WebHeaderCollection responseHeaders);
		byte[] UploadData(System.Uri uri, byte[] data);
		byte[] UploadData(System.Uri uri, byte[] data, out System.Net.WebHeaderCollection responseHeaders);
		void CancelAsync();
	}
	public interface IWebHelper 
	{
		// Events
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.CancelElementEventArgs<System.Uri>> Navigating;
		// Methods
		System.Net.WebRequest CreateWebRequest(System.Uri uri);
		string DownloadData(string url, DORLATO.Dashboard.Core.BusinessEntities.WebRequestOptions options);
		/// <summary>
		/// All four transfer methods return the response body as a string. PostData accepts a
		/// key-value dictionary, a string or raw bytes, with WebRequestOptions last in every
		/// overload.
		/// </summary>
		string PostData(string url, System.Collections.Generic.IDictionary<string, string> pairs, DORLATO.Dashboard.Core.BusinessEntities.WebRequestOptions options);
		string PostData(string url, string data, DORLATO.Dashboard.Core.BusinessEntities.WebRequestOptions options);
		string PostData(string url, byte[] data, DORLATO.Dashboard.Core.BusinessEntities.WebRequestOptions options);
	}
	public interface IWifiAuthenticatorService : DORLATO.Dashboard.Core.Interfaces.IRefreshService, DORLATO.Dashboard.Core.Interfaces.IService
	{
		// Properties
		bool IsAuthenticated { get; }
		DORLATO.DashBoard.Core.BusinessEntities.WifiConnection Connection { get; }
		// Events
		event System.EventHandler AuthenticationStart;
		/// <summary>
		/// The Exception travels inside ElementEventArgs, and Authenticate returns void, so this
		/// event is the typed way an error from an attempt can reach listeners.
		/// </summary>
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<System.Exception>> AuthenticationException;
		event System.EventHandler AuthenticationEnd;
		event System.EventHandler LogOffEnd;
		// Methods
		void Initialize();
		bool CanAuthenticate();
		/// <summary>
		/// Takes a WifiConnection, the same type that the Connection property exposes.
		/// </summary>
		void Authenticate(DORLATO.DashBoard.Core.BusinessEntities.WifiConnection connection);
		void LogOff();
	}
	/// <summary>
	/// Despite the shared name, this type differs from OperatorConfiguration.IWifiConfiguration,
	/// which IWifiHelper and IOperatorConfiguration use. This one is plugin-keyed by string and
	/// exposes a WifiNetworksConfiguration.
	/// </summary>
	public interface IWifiConfiguration : DORLATO.Dashboard.Core.Interfaces.IPluginSupport<string>
	{
		DORLATO.Dashboard.Core.BusinessEntities.WifiNetworksConfiguration NetworksConfiguration { get; }
	}
	public interface IWifiConfigurationService : DORLATO.Dashboard.Core.Interfaces.IService
	{
		/// <summary>
		/// The unqualified IWifiConfiguration here resolves to the one in this namespace, not the
		/// OperatorConfiguration one.
		/// </summary>
		DORLATO.Dashboard.Core.Interfaces.IOperatorPlugins<IWifiConfiguration> WifiConfiguration { get; }
		
		void Initialize();
		void UpdateProfile(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile profile);
	}
	public interface IWifiHelper 
	{
		string ServiceName { get; }
		/// <summary>
		/// The relative qualifier resolves to
		/// DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration, so this property holds the
		/// operator-side IWifiConfiguration.
		/// </summary>
		OperatorConfiguration.IWifiConfiguration WifiConfiguration { get; set; }
		void ScanNetworks();
		DORLATO.Dashboard.Core.BusinessEntities.WifiLists GetNewValues();
		System.Collections.Generic.IEnumerable<DORLATO.Dashboard.Core.BusinessEntities.WifiBssInfo> GetNetworkBssInfo();
		bool Connect(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile wifiProfile);
		/// <summary>
		/// Connect takes a whole WifiProfile, but Disconnect takes only an interface Guid, so
		/// disconnection is aimed at an adapter and not at a profile.
		/// </summary>
		bool Disconnect(System.Guid interfaceGuid);
		bool IsAutoConnect(DORLATO.DashBoard.Core.BusinessEntities.ProfileType profileType);
		/// <summary>
		/// Compared with IWifiService.CreateProfile, this one adds a nullable position, where null
		/// is a case apart from every int.
		/// </summary>
		bool CreateProfile(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile wifiProfile, string profileKey, int? position);
		bool DeleteProfile(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile wifiProfile);
		event System.EventHandler Notification;
		event System.EventHandler WifiStateChanged;
		event System.EventHandler ConnectionNotification;
		event System.EventHandler DisconnectionNotification;
		bool IsServiceReady { get; }
		bool IsBssInfoSupported { get; }
		bool IsInstalled();
	}
	public interface IWifiProfile 
	{
		string Ssid { get; }
		string ProfileName { get; }
		bool IsSecurityEnabled { get; }
		DORLATO.Dashboard.Core.BusinessEntities.WifiCipherAlgorithm CipherAlgorithm { get; }
		DORLATO.Dashboard.Core.BusinessEntities.WifiAuthenticationAlgorithm AuthAlgorithm { get; }
		DORLATO.DashBoard.Core.BusinessEntities.NetworkType NetworkType { get; }
	}
	/// <summary>
	/// The service exposes its helpers as get-only properties and keeps three IThreadSafeList
	/// views: connected networks, available networks and stored profiles. Connection events come
	/// through IConnectionEvents&lt;WifiProfile&gt;.
	/// </summary>
	public interface IWifiService : DORLATO.Dashboard.Core.Interfaces.IRefreshService, DORLATO.Dashboard.Core.Interfaces.IService, DORLATO.Dashboard.Core.Interfaces.IConnectionEvents<DORLATO.Dashboard.Core.BusinessEntities.WifiProfile>
	{
		IOperatorConfigurationService OperatorService { get; }
		string WindowsServiceName { get; }
		IWifiHelper WifiHelper { get; }
		IOrganizationsIdsHelper OrganizationsIdsHelper { get; }
		ITaskManager TaskManager { get; }
		DORLATO.DashBoard.Core.BusinessEntities.WifiConnection MainConnection { get; }
		DORLATO.Dashboard.Core.Interfaces.IThreadSafeList<DORLATO.DashBoard.Core.BusinessEntities.WifiConnection> ConnectedNetworks { get; }
		DORLATO.Dashboard.Core.Interfaces.IThreadSafeList<DORLATO.DashBoard.Core.BusinessEntities.WifiInfo> AvailableNetworks { get; }
		DORLATO.Dashboard.Core.Interfaces.IThreadSafeList<DORLATO.Dashboard.Core.BusinessEntities.WifiProfile> Profiles { get; }
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.WifiProfile>> ConnectionForbidden;
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.CancelElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.WifiProfile>> ProfileNeeded;
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.ConnectionState>> ConnectionStateChanged;
		event System.EventHandler Refreshed;
		event System.EventHandler WifiConfigurationRefreshed;
		event System.EventHandler MainConnectionProfileTypeChanged;
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<System.Collections.Generic.IList<DORLATO.DashBoard.Core.BusinessEntities.WifiInfo>>> NewNetworksAvailable;
		/// <summary>
		/// NewNetworksAvailable and DeadNetworks both carry an IList&lt;WifiInfo&gt;, so one
		/// handler shape serves both.
		/// </summary>
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<System.Collections.Generic.IList<DORLATO.DashBoard.Core.BusinessEntities.WifiInfo>>> DeadNetworks;
		void Initialize();
		void ScanNetworks();
		void RefreshWifiConfiguration();
		DORLATO.Dashboard.Core.BusinessEntities.ActionStatus Connect(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile profile);
		/// <summary>
		/// Connect and ConnectSync share the same parameter and ActionStatus result; only their
		/// names separate them.
		/// </summary>
		DORLATO.Dashboard.Core.BusinessEntities.ActionStatus ConnectSync(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile profile);
		void Disconnect(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile profile);
		/// <summary>
		/// The caller supplies the waiting limit, and the bool is the only outcome the method
		/// reports.
		/// </summary>
		bool WaitForConnectivity(DORLATO.DashBoard.Core.BusinessEntities.WifiConnection connection, System.TimeSpan waitTime);
		bool CreateProfile(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile wifiProfile, string profileKey);
		bool DeleteProfile(DORLATO.Dashboard.Core.BusinessEntities.WifiProfile wifiProfile);
		DORLATO.DashBoard.Core.BusinessEntities.ConnectionStats GetStats();
	}
	public interface IWindow : DORLATO.Dashboard.Core.Interfaces.IWindowIdentifier
	{
		string Title { get; set; }
		/// <summary>
		/// PreferredOwner is itself an IWindow, so owners can chain through this same interface.
		/// ShowModal returns a bool, while Show returns nothing.
		/// </summary>
		DORLATO.Dashboard.Core.Interfaces.IWindow PreferredOwner { get; set; }
		void Show();
		bool ShowModal();
		void AutoClose(System.TimeSpan timeout);
	}
	public interface IWindowHelper 
	{
		/// <summary>
		/// Both lists hold IWindowIdentifier, not IWindow, so callers get only GroupId and
		/// InstanceId. Reaching Show or Title needs a cast.
		/// </summary>
		System.Collections.Generic.IList<DORLATO.Dashboard.Core.Interfaces.IWindowIdentifier> GetAllWindows();
		System.Collections.Generic.IList<DORLATO.Dashboard.Core.Interfaces.IWindowIdentifier> GetAllPopups();
	}
	public interface IWindowIdentifier 
	{
		// Properties
		string GroupId { get; set; }
		/// <summary>
		/// InstanceId has no setter while GroupId has one, so through this interface a window's
		/// group can change but its Guid cannot.
		/// </summary>
		System.Guid InstanceId { get; }
	}
	public interface IWindowsFactory 
	{
		// Methods
		ILoginWindow CreateLoginWindow();
		IPasswordWindow CreatePasswordWindow();
		IPasswordModificationWindow CreatePasswordModificationWindow();
		IWindowHelper CreateWindowHelper();
	}
	public interface IWindowsServicesHelper 
	{
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<string>> ServiceLaunched;
		bool IsReady(string serviceName);
		/// <summary>
		/// Steps come back as an IEnumerable. If an implementation uses a lazy iterator, its work
		/// happens only while the caller enumerates.
		/// </summary>
		System.Collections.Generic.IEnumerable<DORLATO.Dashboard.Core.BusinessEntities.ServiceRunStep> RunService(string serviceName);
	}
	public interface IWindowsUpdateService : DORLATO.Dashboard.Core.Interfaces.IService
	{
		void Initialize();
	}
	/// <summary>
	/// Mirrors IWisprService without its WifiConnectionInfo argument. The client is chosen per
	/// connection through IPluginSupport&lt;WifiConnectionInfo&gt; and carries its own settable
	/// WebHelper.
	/// </summary>
	public interface IWisprClient : DORLATO.Dashboard.Core.Interfaces.IPluginSupport<DORLATO.Dashboard.Core.BusinessEntities.WifiConnectionInfo>
	{
		DORLATO.Dashboard.Core.Interfaces.IWebHelper WebHelper { get; set; }
		string DefaultUserNameFormat { get; }
		bool CanAccessInternet(out string pageContent);
		bool Login(DORLATO.DashBoard.Core.BusinessEntities.AuthenticationInfo authInfo, string firstPageContent);
		/// <summary>
		/// Returns bool?, so there are three outcomes: true, false and null.
		/// </summary>
		bool? LogOff();
	}
	public interface IWisprService 
	{
		event System.EventHandler<DORLATO.Dashboard.Core.EventArguments.CancelElementEventArgs<System.Uri>> Navigating;
		/// <summary>
		/// Each method repeats the matching IWisprClient member with a WifiConnectionInfo added in
		/// front, and DefaultUserNameFormat becomes GetDefaultUserNameFormat.
		/// </summary>
		bool CanAccessInternet(DORLATO.Dashboard.Core.BusinessEntities.WifiConnectionInfo connectionInfo, out string pageContent);
		bool Login(DORLATO.Dashboard.Core.BusinessEntities.WifiConnectionInfo connectionInfo, DORLATO.DashBoard.Core.BusinessEntities.AuthenticationInfo result, string firstPageContent);
		bool? LogOff(DORLATO.Dashboard.Core.BusinessEntities.WifiConnectionInfo connectionInfo);
		string GetDefaultUserNameFormat(DORLATO.Dashboard.Core.BusinessEntities.WifiConnectionInfo connectionInfo);
	}
	/// <summary>
	/// Holds four distinct values, 0 to 3, plus alias names below that reuse them. Enum.GetNames
	/// therefore lists eight names for four numbers.
	/// </summary>
	public enum ShowType 
	{
		DontShow,
		Popup,
		Show,
		Auto,
		// The names the exceptions handler uses, on the same numbers.
		Shut = DontShow,
		/// <summary>
		/// Dialog equals Show (2), so a switch cannot use both as case labels, since duplicate case
		/// values do not compile. ToString on 2 may yield either name.
		/// </summary>
		Dialog = Show,
		ShowDepends = Auto,
		// The name the ads viewer uses for its failures.
		Overlay = Popup
	}
}

namespace DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers
{
	/// <summary>
	/// Holds twelve named AsyncSimAnswer properties, an Answers list and eight settable Procedure
	/// callbacks. Every callback takes a string except SmsArrived, which takes an
	/// SmsContainerPosition.
	/// </summary>
	public interface IATAsyncAnswers 
	{
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer CmeError { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer CmsError { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer ElementNotFoundError { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer ErrorAnswer { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer IgnoreNonAtCommands { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer InformativeCommands { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer InvalidCharacterError { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer RegistrationAnswer { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer DataRegistrationAnswer { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer SimBusyCode { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer SimBusyText { get; }
		DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer SmsSentCommand { get; }
		System.Collections.Generic.IList<DORLATO.Dashboard.Core.BusinessEntities.AsyncSimAnswer> Answers { get; }
		DORLATO.Dashboard.Core.Common.Procedure<string> PinRequired { get; set; }
		DORLATO.Dashboard.Core.Common.Procedure<string> PukRequired { get; set; }
		DORLATO.Dashboard.Core.Common.Procedure<string> RegistrationNotification { get; set; }
		DORLATO.Dashboard.Core.Common.Procedure<string> DataRegistrationNotification { get; set; }
		DORLATO.Dashboard.Core.Common.Procedure<DORLATO.Dashboard.Core.BusinessEntities.SmsContainerPosition> SmsArrived { get; set; }
		DORLATO.Dashboard.Core.Common.Procedure<string> SmsErrorAction { get; set; }
		DORLATO.Dashboard.Core.Common.Procedure<string> SmsSent { get; set; }
		/// <summary>
		/// Has the same string parameter shape as IATInitializationHelper.ThrowException(string
		/// line).
		/// </summary>
		DORLATO.Dashboard.Core.Common.Procedure<string> ThrowException { get; set; }
	}
	/// <summary>
	/// Each AT helper lists both IATHelper and IService, though IATHelper already extends IService.
	/// </summary>
	public interface IATConnectionHelper : DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
	{
		string GetAccessPointName();
		bool SetPacketDomain(string apn);
		bool DeactivateContext();
	}
	public interface IATDongleInfoHelper : DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
    {
        event System.EventHandler NeedsReload;
        bool SupportsWifiAccess { get; }
        bool IsOverWifiAccess { get; }
        string GetImsi();
        string GetIccid();
        string GetSerialNumber();
        string GetManufacturer();
        string GetModel();
        string GetRevisionId();
        /// <summary>
        /// The nullable result gives a case with no battery data, apart from any BatteryInfo value.
        /// </summary>
        DORLATO.Dashboard.Core.BusinessEntities.BatteryInfo? GetBatteryInfo();
        bool IsWifiAccessActivated();
        bool SetWifiAccessActivation(bool enabled);
    }
	/// <summary>
	/// Every AT helper below inherits these two settable links, so an executor and an answers table
	/// are assigned on each helper instance.
	/// </summary>
	public interface IATHelper : DORLATO.Dashboard.Core.Interfaces.IService
	{
		DORLATO.Dashboard.Core.Interfaces.ISimCommandsExecutor SimExecutor { get; set; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATAsyncAnswers AsyncAnswersHelper { get; set; }
		void OnBeforeSimReady();
		void OnSimReady();
	}
	public interface IATInitializationHelper : DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
	{
		bool VerboseErrors(string exceptionMessage);
		void NoEcho();
		void FullFunctionality();
		void ThrowException(string line);
	}
	public interface IATNetworksHelper : DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
	{
		DORLATO.Dashboard.Core.BusinessEntities.SimContext Context { get; set; }
		bool SupportsRegistrationAutoNotifications { get; }
		bool SupportsManualOperators { get; }
		bool ShouldRefreshApnEveryTime { get; }
		/// <summary>
		/// Maps int keys to operator names and is settable, so a whole table can be replaced at
		/// once.
		/// </summary>
		System.Collections.Generic.IDictionary<int, string> OperatorsNames { get; set; }
		event System.EventHandler RegistrationStateChanged;
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.MobileAccessTechnology>> AccessTechnologyChanged;
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<uint>> SignalQualityChanged;
		string GetNetworkName();
		uint GetSignalQuality();
		System.Collections.Generic.IList<DORLATO.Dashboard.Core.BusinessEntities.NetworkOperator> GetNetworksOperators();
		DORLATO.Dashboard.Core.BusinessEntities.BrutNetworkInfo GetNetworkInfo();
		void SetManualOperator(DORLATO.Dashboard.Core.BusinessEntities.NetworkOperator networkOperator);
		bool HasSameAccessTechnologyPreferences(bool isAutomatic);
		bool ApplyAccessTechnology(bool isAutomatic);
		bool Register();
		bool NotifyRegistrationChanges();
		/// <summary>
		/// Returns the registration state and passes lac and cellInfo back through out strings, so
		/// one call yields all three values.
		/// </summary>
		DORLATO.DashBoard.Core.BusinessEntities.RegistrationState GetRegistrationInfo(out string lac, out string cellInfo);
	}
	public interface IATPhonebookHelper : DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
	{
		bool IsSupported { get; }
		/// <summary>
		/// The phonebook and SMS helpers each carry their own settable Ucs2Encoding and
		/// Gsm7BitEncoding, so the two can be set to different encodings.
		/// </summary>
		System.Text.Encoding Ucs2Encoding { get; set; }
		System.Text.Encoding Gsm7BitEncoding { get; set; }
		string GetPrincipalMemoryName();
		bool SelectMemory(DORLATO.Dashboard.Core.BusinessEntities.PhonebookMemory memory);
		void InitializeEncodings(bool allowUcs2);
		void SelectNextEncoding();
		System.Collections.Generic.IEnumerable<DORLATO.Dashboard.Core.BusinessEntities.PhoneContact> GetContacts(DORLATO.Dashboard.Core.BusinessEntities.PhonebookMemory memory);
		void UpdateContact(DORLATO.Dashboard.Core.BusinessEntities.PhoneContact contact, DORLATO.Dashboard.Core.BusinessEntities.PhonebookMemory memory);
		void RemoveContact(DORLATO.Dashboard.Core.BusinessEntities.PhoneContact contact);
	}
	public interface IATPinHelper : DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
	{
		DORLATO.Dashboard.Core.BusinessEntities.PinInfo GetPinState();
		bool EnterPin(string pin);
		bool ChangePin(string oldPin, string newPin);
		bool UnlockPin(string puk, string newPin);
		bool GetPinActivation();
		bool SetPinActivation(bool isActivated, string pin);
	}
	/// <summary>
	/// Gathers seven AT helpers (pin, SMS, phonebook, connection, networks, dongle info and
	/// initialization) as get-only properties on one object. It adds a settable context and device,
	/// port control and attach-retry settings.
	/// </summary>
	public interface IATSimHelper : DORLATO.Dashboard.Core.Interfaces.IPluginSupport<DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice>, DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
	{
		DORLATO.Dashboard.Core.BusinessEntities.SimContext Context { get; set; }
		DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice Device { get; set; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATPinHelper PinHelper { get; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATSmsHelper SmsHelper { get; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATPhonebookHelper PhonebookHelper { get; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATConnectionHelper ConnectionHelper { get; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATNetworksHelper NetworksHelper { get; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATDongleInfoHelper DongleInfoHelper { get; }
		DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATInitializationHelper InitializationHelper { get; }
		DORLATO.Dashboard.Core.Interfaces.INdisApiHelperFactory NdisApiHelperFactory { get; }
		DORLATO.Dashboard.Core.BusinessEntities.MobileConnectionType SupportedConnections { get; }
		DORLATO.DashBoard.Core.BusinessEntities.DeviceType ComPortsType { get; }
		bool CanSaveAuthenticationCredentials { get; }
		int AttachRetriesCount { get; }
		System.TimeSpan AttachRetryWait { get; }
		/// <summary>
		/// AcquirePort reports an ActionStatus for the named port, while FreePort takes no name and
		/// acts on whatever port the helper holds.
		/// </summary>
		DORLATO.Dashboard.Core.BusinessEntities.ActionStatus AcquirePort(string portName);
		void FreePort();
		void ClearCache();
	}
	public interface IATSmsHelper : DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers.IATHelper, DORLATO.Dashboard.Core.Interfaces.IService
	{
		bool SupportsSingleSmsRead { get; }
		bool IsPduSmsSupported { get; }
		System.Text.Encoding Ucs2Encoding { get; set; }
		System.Text.Encoding Gsm7BitEncoding { get; set; }
		event System.EventHandler<DORLATO.DashBoard.Core.EventArguments.ElementEventArgs<DORLATO.Dashboard.Core.BusinessEntities.SmsContainerPosition>> SmsReceived;
		bool InitializeMessagesStore();
		bool NotifySmsArrival();
		DORLATO.Dashboard.Core.BusinessEntities.SmsNumber GetCenterNumber();
		System.Collections.Generic.IList<string> GetSmsStorages();
		DORLATO.Dashboard.Core.BusinessEntities.SmsStorages GetSmsStoragesInfo();
		DORLATO.Dashboard.Core.BusinessEntities.SmsStorage SelectSmsStorage(string name);
		System.Collections.Generic.IList<DORLATO.Dashboard.Core.BusinessEntities.SmsContainer> ReadAllSms();
		/// <summary>
		/// ReadSms and DeleteSms address one message by int index. DeleteSms reports a bool, while
		/// SendPlainTextSms and SendPduSms return nothing.
		/// </summary>
		DORLATO.Dashboard.Core.BusinessEntities.SmsContainer ReadSms(int index);
		void SendPlainTextSms(DORLATO.Dashboard.Core.BusinessEntities.Sms sms);
		/// <summary>
		/// The content length is its own argument, so the caller supplies it alongside the pdu
		/// string.
		/// </summary>
		void SendPduSms(string pdu, int pduContentLength);
		bool DeleteSms(int index);
	}
}

namespace DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration
{
	public interface IMsisdnRetrievalConfiguration 
	{
		/// <summary>
		/// Pairs a main number and answer pattern with a rescue number and pattern, plus web
		/// service URL, method name and service id strings. Every member is get-only.
		/// </summary>
		DORLATO.Dashboard.Core.BusinessEntities.SmsNumber ParrotNumber { get; }
		string ParrotMessage { get; }
		string ParrotAnswerPattern { get; }
		DORLATO.Dashboard.Core.BusinessEntities.SmsNumber RescueParrotNumber { get; }
		string RescueParrotAnswerPattern { get; }
		string MobileWebServiceUrl { get; }
		string MobileRequestMethodName { get; }
		string MobileServiceId { get; }
	}
	/// <summary>
	/// Chosen per OperatorSelectionKey through IPluginSupport. It groups titles, messages, URLs,
	/// account info and the SMS, RAS, Wi-Fi and MSISDN settings behind get-only properties.
	/// </summary>
	public interface IOperatorConfiguration : DORLATO.Dashboard.Core.Interfaces.IPluginSupport<DORLATO.Dashboard.Core.BusinessEntities.OperatorSelectionKey>
	{
		string Name { get; }
		string Code { get; }
		string QualityReportsName { get; }
		string Logo { get; }
		string DefaultAdvertisement { get; }
		DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWindowsTitles WindowsTitles { get; }
		DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IOperatorMessages Messages { get; }
		DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IOperatorUrls Urls { get; }
		DORLATO.Dashboard.Core.Interfaces.IOperatorAccountInfo AccountInfo { get; }
		DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.ISmsConfiguration SmsConfiguration { get; }
		DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IRasConfiguration RasConfiguration { get; }
		DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWifiConfiguration WifiConfiguration { get; }
		DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IMsisdnRetrievalConfiguration MsisdnRetrievalConfiguration { get; }
		DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized.ServicesBarItems ServicesBarItems { get; }
	}
	public interface IOperatorMessages 
	{
		/// <summary>
		/// Every message is a get-only string: pin texts come as a message and warning pair for
		/// each of modify, unlock, activate and deactivate, followed by three switch texts.
		/// </summary>
		string PinModificationMessage { get; }
		string PinUnlockMessage { get; }
		string PinActivateMessage { get; }
		string PinDeactivateMessage { get; }
		string PinModificationWarning { get; }
		string PinUnlockWarning { get; }
		string PinActivateWarning { get; }
		string PinDeactivateWarning { get; }
		string SwitchToWifi { get; }
		string SwitchTo3G { get; }
		string SwitchTo3GFromWifi { get; }
	}
}
