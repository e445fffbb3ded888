/*
 * Talks to a mobile router's web interface for the dashboard. It reads status, SIM, network, Wi-Fi
 * and SMS data, and it sends commands such as PIN operations, dial-up, profile changes and
 * outgoing messages. Each call builds a RequestOptions with its failure text, cache id and
 * lifetimes, then passes it to the base class helpers ExecuteRequest, TryExecuteRequest,
 * SendCommand or SendCommandStatus. GetServerAddress finds the router address once, starting from
 * the current adapter, and keeps it in _gateway until SetCurrentAdapter replaces the adapter.
 * Candidate addresses are checked with an uncached monitoring-status request, and GetServerAddress
 * throws when no adapter has been set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Exceptions;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
using DORLATO.Dashboard.Resources.Interop;
using ErrorMessages = DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources.ErrorMessages;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties;
using ConnectionProfile = DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities.ConnectionProfile;
using WebUris = DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources.WebUris;
using CacheSettings = DORLATO.Dashboard.Plugins.Mobile.Galvorio.CommandsHelpers.WebTrotter.Resources.CacheSettings;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;

namespace Core
{
    /// <summary>
    /// Each instance holds its own adapter and resolved gateway. The route and adapter helpers are
    /// static, so every instance shares them.
    /// </summary>
    internal sealed class GalvorioWebTrotterClient : WebTrotterClientBase
    {
        /// <summary>
        /// The adapter that the gateway search starts from. It is changed only through
        /// SetCurrentAdapter, so the cached gateway is reset whenever the adapter changes.
        /// </summary>
        private Adapter _adapter;
        /// <summary>
        /// Router address confirmed by a successful probe. Null means not yet resolved. It returns
        /// to null after a failed probe or an adapter change.
        /// </summary>
        private IPAddress _gateway;

        /// <summary>
        /// Runs once for the type, before first use, so both helpers exist before any instance can
        /// start a gateway search.
        /// </summary>
        static GalvorioWebTrotterClient()
        {
            MainRoutesHelper = Factory.Instance.AdminHelpers.CreateAdminMainRoutesHelper();
            AdminAdaptersHelper = Factory.Instance.AdminHelpers.CreateAdminAdaptersHelper();
        }

        /// <summary>
        /// Stops two threads from running the gateway search at once. The fast path in
        /// GetServerAddress reads _gateway without taking this lock.
        /// </summary>
        private readonly Object _gatewayLock = new Object();

        /// <summary>
        /// Every request method reads its URI from Uris and its cache ids and lifetimes from
        /// CacheSettings, so both are filled here with their defaults.
        /// </summary>
        public GalvorioWebTrotterClient()
        {
            Uris = WebUris.Default;
            CacheSettings = CacheSettings.Default;
        }

        private static IMainRoutesHelper MainRoutesHelper { get; set; }
        private static IAdminAdaptersHelper AdminAdaptersHelper { get; set; }

        private WebUris Uris { get; set; }
        private CacheSettings CacheSettings { get; set; }

        public Adapter GetCurrentAdapter()
        {
            return _adapter;
        }

        /// <summary>
        /// SetProperty is given OnAdapterSetProcedure, which clears _gateway, so the next
        /// GetServerAddress searches again from the new adapter.
        /// </summary>
        public void SetCurrentAdapter(Adapter value)
        {
            SetProperty("Adapter", ref _adapter, value, OnAdapterSetProcedure);
        }

        /// <summary>
        /// Double-checked lookup. The unlocked check serves the common case once an address is
        /// known. The check inside the lock returns an address that another thread stored while
        /// this one waited. Only addresses confirmed by TryLogFromGateway end up in _gateway.
        /// Addresses from the persistence or route fallbacks are returned without being stored, so
        /// the search runs again on the next call.
        /// </summary>
        public override IPAddress GetServerAddress()
        {
            if (_gateway != null)
                return _gateway;
            lock (this._gatewayLock)
            {
                if (_gateway != null)
                    return _gateway;
                var gateway = GetGatewayAddress(GetCurrentAdapter());
                return gateway;
            }
        }

        /// <summary>
        /// Tries four sources in a fixed order and returns the first that works. The first source
        /// is the gateways the adapter reports, the second is an address derived from the adapter's
        /// IP and mask, and both must answer a probe. The third is a gateway stored for the adapter
        /// Id, and the fourth is the next hop of the main IPv4 route for the adapter Index; neither
        /// of these is probed. A null adapter and a complete miss both throw
        /// NullReferenceException, with different messages.
        /// </summary>
        private IPAddress GetGatewayAddress(Adapter adapter)
        {
            if (adapter == null)
                throw new NullReferenceException(ErrorMessages.NullReferenceAdapter);

            if (adapter.IPProperties != null && adapter.IPProperties.GatewayAddresses != null)
            {
                // Candidates are probed one at a time. The first one that answers wins, and later
                // entries are not tried.
                foreach (var gatewayIpAddressInformation in adapter.IPProperties.GatewayAddresses)
                {
                    if (TryLogFromGateway(gatewayIpAddressInformation.Address))
                        return gatewayIpAddressInformation.Address;
                }
            }

            // Used when the adapter lists no gateway that answers. A null IP or mask gives null
            // here, which TryLogFromGateway rejects without sending a request.
            var gateway = GetAddressFromMaskedAddress(adapter.IPAddress, adapter.MaskAddress);
            if (TryLogFromGateway(gateway))
                return gateway;

            IPAddress addressFromPersistence;
            // Looks up an address stored for this adapter's Id. It is returned as is, without a
            // probe.
            if (AdminAdaptersHelper.TryGetGateway(adapter.Id, out addressFromPersistence))
                return addressFromPersistence;

            RouteInfo mainRouteInfo;
            // Last resort: the next hop of the main IPv4 route, looked up by the adapter's
            // interface Index.
            if (MainRoutesHelper.TryGetMainRoutesV4(adapter.Index, out mainRouteInfo))
                return mainRouteInfo.NextHop;

            throw new NullReferenceException(ErrorMessages.NullGatewayAdapter);
        }

        /// <summary>
        /// Returns true only when the address passes TestIpAddress and an uncached
        /// monitoring-status request succeeds. On success the address stays in _gateway.
        /// </summary>
        private bool TryLogFromGateway(IPAddress address)
        {
            if (TestIpAddress(address))
            {
                try
                {
                    // The candidate is stored before the probe, so GetServerAddress returns it
                    // while the probe runs, since it checks _gateway first. Monitor locks are
                    // reentrant, so a nested GetServerAddress on the same thread does not block.
                    _gateway = address;
                    // CacheMode.NoCache forces a live request, so a cached reply from an earlier
                    // address cannot make this candidate look reachable.
                    GetMonitoringStatus(CacheMode.NoCache);
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Development, DiagnosticSwitches.SmsTraceSwitch,
                        "TryLogFromGateway: successful({0})", address);
                    return true;
                }
                catch
                {
                    // Any exception from the probe clears the candidate and is reported as false
                    // instead of being thrown, so the caller moves on to the next source.
                    _gateway = null;
                    return false;
                }
            }
            return false;
        }

        private IPAddress GetAddressFromMaskedAddress(IPAddress ipAddress, IPAddress maskAddress)
        {
            if (ipAddress == null || maskAddress == null)
                return null;

            var maskedAddress = ipAddress.Address & maskAddress.Address;
            var gateway = new IPAddress(maskedAddress | 0x01000000);
            return gateway;
        }

        /// <summary>
        /// Rejects null and the special addresses of either family, so the probe never targets an
        /// unspecified, loopback or broadcast address.
        /// </summary>
        private static bool TestIpAddress(IPAddress ipAddress)
        {
            if (ipAddress == null)
                return false;

            return (IsIpv4Valid(ipAddress) || IsIpv6Valid(ipAddress));
        }

        private static bool IsIpv4Valid(IPAddress ipAddress)
        {
            return (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !IPAddress.Any.Equals(ipAddress) &&
                    !IPAddress.Broadcast.Equals(ipAddress) && !IPAddress.Loopback.Equals(ipAddress) &&
                    !IPAddress.None.Equals(ipAddress));
        }

        private static bool IsIpv6Valid(IPAddress ipAddress)
        {
            // An IPv6 address passes unless it is ::, ::1 or a multicast address.
            return (ipAddress.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 && !IPAddress.IPv6Any.Equals(ipAddress) &&
                    !IPAddress.IPv6Loopback.Equals(ipAddress) && !IPAddress.IPv6None.Equals(ipAddress) && !ipAddress.IsIPv6Multicast);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods",
            MessageId = "0", Justification = "0 is not initialized yet.")]
        public override string[] RequestVerificationTokens()
        {
            // Wraps the single token from the router in an array of one element. If the request
            // returns null, this method returns null, not an empty array.
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetVerificationtToken);
            var response = ExecuteRequest<WebServerToken>(Uris.WebServerToken, connectionSettings);

            if (response != null)
                return new[] { response.Token };
            return null;
        }

        public override WebServerSession RenewSession()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetSessionToken);
            // Asks the router for a new session object and returns it as received.
            return ExecuteRequest<WebServerSession>(Uris.WebServerSession, connectionSettings);
        }
        /// <summary>
        /// Points the client at the adapter; true when the router answers on the adapter's gateway.
        /// </summary>
        public bool SetupDefaultRoute(Adapter adapter)
        {
            // The adapter is set first, which clears the cached gateway. The reachability result
            // does not change the adapter that was set.
            SetCurrentAdapter(adapter);
            return CanReachGateway(adapter);
        }

        /// <summary>
        /// Tests whether or not the adapter is connected to the router.
        /// </summary>
        /// <param name="adapter">The <see cref="Adapter"/> to test.</param>
        /// <returns>True if the <see cref="Adapter"/> is connected to the router. False otherwise.</returns>
        public bool CanReachGateway(Adapter adapter)
        {
            // Probes adapter.GatewayAddress directly through ExecuteRequestAt instead of through
            // GetServerAddress, so the cached gateway is neither read nor changed. Any exception,
            // including the NullReferenceException from a null adapter, gives false.
            try
            {
                RequestOptions connectionSettings = new RequestOptions();
                // Caching is turned off so that an earlier cached status cannot make the gateway
                // look reachable.
                connectionSettings.SetIsEnabled(false);
                var status = ExecuteRequestAt<MonitoringStatus>(adapter.GatewayAddress, Uris.GetMonitoringStatus, connectionSettings);
                return (status != null);
            }
            catch
            {
                return false;
            }
        }

        public PinStatus GetPinStatus()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(SimErrorMessages.PinState);
            // The PIN status is cached under PinStatusId for PinStatusDuration. The PIN commands
            // below pass the same id.
            connectionSettings.SetEndpoint(CacheSettings.PinStatusId);
            connectionSettings.SetTimeout(CacheSettings.PinStatusDuration);
            return ExecuteRequest<PinStatus>(Uris.GetPinStatus, connectionSettings);
        }

        public ActionStatus GetDeviceInformation(out DeviceInformation information)
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetDeviceInformation);
            connectionSettings.SetEndpoint(CacheSettings.DeviceInfoId);
            connectionSettings.SetTimeout(CacheSettings.DeviceInfoDuration);
            // Returns an ActionStatus and gives the parsed object through the out parameter,
            // instead of returning the object directly.
            return TryExecuteRequest(Uris.GetDeviceInformation, connectionSettings, out information);
        }

        /// <summary>
        /// Chooses caching from the mode. NoCache turns caching off but still passes the short
        /// lifetime. Short caches for the short lifetime. Long, and any other value through the
        /// default label, caches for the long lifetime.
        /// </summary>
        public MonitoringStatus GetMonitoringStatus(CacheMode mode)
        {
            bool enabled;
            TimeSpan lifetime;

            switch (mode)
            {
                case CacheMode.NoCache:
                    enabled = false;
                    lifetime = CacheSettings.MonitoringStatusShortDuration;
                    break;
                case CacheMode.Short:
                    enabled = true;
                    lifetime = CacheSettings.MonitoringStatusShortDuration;
                    break;
                case CacheMode.Long:
                default:
                    enabled = true;
                    lifetime = CacheSettings.MonitoringStatusLongDuration;
                    break;
            }

            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetMonitoringStatus);
            connectionSettings.SetEndpoint(CacheSettings.MonitoringStatusId);
            connectionSettings.SetIsEnabled(enabled);
            connectionSettings.SetTimeout(lifetime);
            return ExecuteRequest<MonitoringStatus>(Uris.GetMonitoringStatus, connectionSettings);
        }

        public LoginStatus GetLoginStatus()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetLoginStatus);
            return ExecuteRequest<LoginStatus>(Uris.GetLoginStatus, connectionSettings);
        }

        public ConnectionSettings GetConnectionSettings()
        {
            // The getters from here through GetBasicWifiInfo set no cache id or lifetime, only the
            // failure text, and return whatever ExecuteRequest returns.
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetConnectionSettings);
            return ExecuteRequest<ConnectionSettings>(Uris.ConnectionSettings, connectionSettings);
        }

        public MobileDataSwitch GetMobileDataSwitch()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetMobileDataSwitch);
            return ExecuteRequest<MobileDataSwitch>(Uris.MobileDataSwitch, connectionSettings);
        }

        public TrafficStats GetTrafficStats()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetTrafficStats);
            return ExecuteRequest<TrafficStats>(Uris.TrafficStats, connectionSettings);
        }

        public BasicWifiInfo GetBasicWifiInfo()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetWifiInfo);
            return ExecuteRequest<BasicWifiInfo>(Uris.BasicWifi, connectionSettings);
        }

        public ActionStatus GetConnectionProfiles(out ConnectionProfiles profiles)
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetConnectionProfiles);
            return TryExecuteRequest(Uris.ConnectionProfiles, connectionSettings, out profiles);
        }

        public PlmnInformation GetCurrentPlmn()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetCurrentPlmn);
            connectionSettings.SetEndpoint(CacheSettings.CurrentPlmnId);
            connectionSettings.SetTimeout(CacheSettings.CurrentPlmnDuration);
            return ExecuteRequest<PlmnInformation>(Uris.GetCurrentPlmn, connectionSettings);
        }

        internal NetworkRegistrationState GetNetworkRegistrationState()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetRegistrationState);
            connectionSettings.SetEndpoint(CacheSettings.RegistrationStateId);
            connectionSettings.SetTimeout(CacheSettings.RegistrationStateDuration);
            return ExecuteRequest<NetworkRegistrationState>(Uris.GetRegistrationState, connectionSettings);
        }

        internal PlmnInformationList GetPlmnList()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetPlmnList);
            connectionSettings.SetEndpoint(CacheSettings.GetPlmnListId);
            connectionSettings.SetTimeout(CacheSettings.GetPlmnListDuration);
            // SetTimeout receives a CacheSettings lifetime, while SetRequestTimeout receives a
            // RequestsTimeouts value. The PLMN list request gets its own request timeout as well
            // as its cache lifetime.
            connectionSettings.SetRequestTimeout(RequestsTimeouts.Default.PlmnList);
            return ExecuteRequest<PlmnInformationList>(Uris.GetPlmnList, connectionSettings);
        }

        public NetworkTechnology GetNetworkTechnologyPreference()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetNetworkTechnologyPreference);
            connectionSettings.SetEndpoint(CacheSettings.NetworkTechnologiePreferenceId);
            connectionSettings.SetTimeout(CacheSettings.NetworkTechnologiePreferenceDuration);
            return ExecuteRequest<NetworkTechnology>(Uris.NetworkTechnologyPreference, connectionSettings);
        }

        public SmsConfiguration GetSmsConfiguration()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetSmsConfiguration);
            connectionSettings.SetEndpoint(CacheSettings.SmsConfigurationId);
            connectionSettings.SetTimeout(CacheSettings.SmsConfigurationDuration);
            return ExecuteRequest<SmsConfiguration>(Uris.SmsConfiguration, connectionSettings);
        }

        public SmsStorageCount GetSmsStorageCount()
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetSmsConfiguration);
            connectionSettings.SetEndpoint(CacheSettings.SmsStoragesCountId);
            connectionSettings.SetTimeout(CacheSettings.SmsStoragesCountDuration);
            return ExecuteRequest<SmsStorageCount>(Uris.SmsStoragesCount, connectionSettings);
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Called by dynamic external method.")]
        public IList<SmsMessage> GetSmsMessages(int messageCount)
        {
            RequestOptions connectionSettings = new RequestOptions();
            connectionSettings.SetHostName(ErrorMessages.GetSmsMessagesList);
            connectionSettings.SetRequestTimeout(RequestsTimeouts.Default.SmsMessagesList);

            var result = new List<SmsMessage>();
            const int readCount = 50;
            var smsPage = new SmsPageDescription
            {
                ReadCount = readCount,
                BoxType = 1
            };

            // Requests pages while the first message index of the page is below messageCount.
            // Example with 120: pages 1, 2 and 3 start at 0, 50 and 100, and page 4 would start at
            // 120, so it is not sent. Exactly 150 also gives three pages.
            for (var pageIndex = 1; (pageIndex - 1) * readCount < messageCount; pageIndex++)
            {
                // The same page object is reused for every request, and only PageIndex changes
                // between them.
                smsPage.PageIndex = pageIndex;
                SmsMessages messages;
                var status = TrySendCommand(smsPage, Uris.SmsMessagesList, connectionSettings, out messages);
                if (status != ActionStatus.Success)
                    break;
                result.AddRange(messages.Messages);
            }
            return result;
        }

        /// <summary>
        /// The PIN commands differ only in OperateType, in which of CurrentPin, NewPin and PukCode
        /// they fill, and in their failure text. All of them send to Uris.PinOperation with the
        /// PinStatusId cache id.
        /// </summary>
        public ActionStatus VerifyPin(string currentPin)
        {
            var pin = new PinOperation
            {
                OperateType = 0,
                CurrentPin = currentPin
            };
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(SimErrorMessages.PinEnter);
            settings.SetEndpoint(CacheSettings.PinStatusId);
            // The failure text is built only when TraceWriter masks sensitive data, and it then
            // contains the masked PIN, not the plain one.
            if (TraceWriter.MaskSensitiveData)
                settings.SetSessionKey(String.Format(CultureInfo.CurrentCulture, "Failed to enter Pin: {0}", TraceWriter.Mask(currentPin)));

            return SendCommandStatus(pin, Uris.PinOperation, settings);
        }

        public ActionStatus ChangePin(string currentPin, string newPin)
        {
            var pin = new PinOperation
            {
                OperateType = 3,
                CurrentPin = currentPin,
                NewPin = newPin
            };
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(SimErrorMessages.PinChange);
            settings.SetEndpoint(CacheSettings.PinStatusId);
            return SendCommandStatus(pin, Uris.PinOperation, settings);
        }

        public ActionStatus UnlockPin(string pukCode, string newPin)
        {
            var pin = new PinOperation
            {
                OperateType = 4,
                PukCode = pukCode,
                NewPin = newPin
            };
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(SimErrorMessages.PinUnlock);
            settings.SetEndpoint(CacheSettings.PinStatusId);

            return SendCommandStatus(pin, Uris.PinOperation, settings);
        }

        /// <summary>
        /// OperateType and the failure text are chosen by isEnable. The cache id and the current
        /// PIN are the same in both branches.
        /// </summary>
        public ActionStatus SetPinActivation(bool isEnable, string currentPin)
        {
            var pin = new PinOperation
            {
                CurrentPin = currentPin
            };
            RequestOptions settings = new RequestOptions();
            settings.SetEndpoint(CacheSettings.PinStatusId);
            if (isEnable)
            {
                pin.OperateType = 1;
                settings.SetHostName(SimErrorMessages.PinActivating);
            }
            else
            {
                pin.OperateType = 2;
                settings.SetHostName(SimErrorMessages.PinDeactivating);
            }

            return SendCommandStatus(pin, Uris.PinOperation, settings);
        }

        /// <summary>
        /// Reads the login status first, because its PasswordType decides how the password is sent.
        /// Type 4 replaces the password with a salted hash built from the verification token. Any
        /// other type sends the password unchanged, and PasswordType is copied into the account in
        /// both cases. GetLoginStatus returning null would throw before any login is sent.
        /// </summary>
        public override void Authenticate(string userName, string passWord)
        {
            var result = GetLoginStatus();

            if (result.PasswordType == 4)
                passWord = GetSaltedPassword(userName, passWord, GetVerificationTokens());

            var account = new UserAccount
            {
                Username = userName,
                StringPassword = passWord,
                PasswordType = result.PasswordType
            };
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.LogIn);
            // As in VerifyPin, the failure text includes the password only in masked form, and
            // only when masking is on.
            if (TraceWriter.MaskSensitiveData)
                settings.SetSessionKey(String.Format(CultureInfo.CurrentCulture, "Failed to log in as {0} with password {1}", userName, TraceWriter.Mask(passWord)));

            SendCommandStatus(account, Uris.LogUserIn, settings);
        }

        /// <summary>
        /// Hashing happens in two rounds. First the password is hashed with SHA-256 and the hash
        /// string's ASCII bytes are Base64 encoded. Then the user name, that Base64 text and the
        /// first token are joined in that order and hashed again. A null or empty token array
        /// throws InvalidTokenException before any hashing.
        /// </summary>
        private static string GetSaltedPassword(string userName, string passWord, string[] tokens)
        {
            if (tokens == null || tokens.Length == 0)
                throw new InvalidTokenException();

            var token = tokens[0];
            var p0String = HashHelper.GetSHA256Hash(passWord, true);
            var p0 = System.Text.Encoding.ASCII.GetBytes(p0String);
            var p01 = Convert.ToBase64String(p0);
            var p1String = userName + p01 + token;

            return HashHelper.GetSHA256Hash(p1String, true);
        }

        public override void Logout()
        {
            var account = new LogOutOperation();
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.LogOut);

            // Uses SendCommand, not SendCommandStatus, so no status reaches the caller.
            SendCommand(account, Uris.LogUserOut, settings);
        }

        /// <summary>
        /// Makes sure the router has a profile with the wanted name and settings and that it is the
        /// current profile. It sends a command only when something must change. If reading the
        /// profiles fails, that status is returned unchanged.
        /// </summary>
        public ActionStatus ApplyConnectionProfile(RasProperties properties)
        {
            ConnectionProfiles profiles;
            var status = GetConnectionProfiles(out profiles);

            if (status != ActionStatus.Success)
                return status;

            var profileOperation = new ConnectionProfileOperation();
            // A null Name falls back to the configured connectivity name. The comparison below is
            // an exact, case-sensitive string match.
            var profileName = properties.Name ?? WebTrotterSettings.Default.ConnectivityName;

            foreach (var profile in profiles.Profiles)
            {
                if (profile.Name == profileName)
                {
                    profileOperation.Profile = profile;
                    break;
                }
            }

            // If no profile has that name, a new one is made with Modify set to 1 and the next
            // index. Example: three existing profiles give a new profile with Index 4.
            if (profileOperation.Profile == null)
            {
                profileOperation.Modify = 1;
                profileOperation.Profile = new ConnectionProfile
                {
                    Index = profiles.Profiles.Length + 1,
                    Name = profileName
                };
            }

            // SetDefault stays 0 when the profile is already current, and 0 is the value checked
            // below to mean no change.
            if (profiles.CurrentProfile != profileOperation.Profile.Index)
                profileOperation.SetDefault = profileOperation.Profile.Index;

            if (!DashboardConverters.ProfileMatches(profileOperation.Profile, properties))
            {
                DashboardConverters.ApplyRasProperties(profileOperation.Profile, properties);

                // A changed existing profile gets Modify 2. A new profile keeps its 1, even though
                // its properties are also applied here.
                if (profileOperation.Modify == 0)
                    profileOperation.Modify = 2;
            }

            // Skips the request when the profile exists, is current and already matches, and
            // reports Success.
            if (profileOperation.SetDefault == 0 && profileOperation.Modify == 0)
                return ActionStatus.Success;

            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.SetConnectionProfile);

            return SendCommandStatus(profileOperation, Uris.ConnectionProfiles, settings);
        }

        public ActionStatus Connect()
        {
            var connection = new DialUpConnection { Action = 1 };

            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.Connect);

            // The cached monitoring status is dropped before dialing, using the same id that
            // GetMonitoringStatus passes to SetEndpoint, so the next read after a connection
            // change is not served from cache.
            RemoveCached(CacheSettings.MonitoringStatusId);
            return SendCommandStatus(connection, Uris.DialConnection, settings);
        }

        public ActionStatus Disconnect()
        {
            var connection = new DialUpConnection { Action = 0 };

            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.Disconnect);

            // As in Connect, the cached monitoring status is dropped before the request is sent.
            RemoveCached(CacheSettings.MonitoringStatusId);
            return SendCommandStatus(connection, Uris.DialConnection, settings);
        }

        public ActionStatus SetConnectionSettings(ConnectionSettings connectionSettings)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.SetConnectionSettings);
            return SendCommandStatus(connectionSettings, Uris.ConnectionSettings, settings);
        }

        public ActionStatus SetMobileDataSwitch(MobileDataSwitch dataSwitch)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.SetMobileDataSwitch);
            return SendCommandStatus(dataSwitch, Uris.MobileDataSwitch, settings);
        }

        public ActionStatus RegisterNetwork(int plmn, int rat)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.RegisteringNetwork);
            settings.SetRequestTimeout(RequestsTimeouts.Default.Register);

            // Mode 1 carries the PLMN and RAT. RegisterNetworkAutomatic sends Mode 0 and leaves
            // both unset.
            var information = new NetworkRegistrationInfo
            {
                Mode = 1,
                Plmn = plmn,
                Rat = rat
            };

            return SendCommandStatus(information, Uris.Register, settings);
        }

        public ActionStatus RegisterNetworkAutomatic()
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.RegisteringNetwork);
            settings.SetRequestTimeout(RequestsTimeouts.Default.Register);

            var information = new NetworkRegistrationInfo
            {
                Mode = 0
            };

            return SendCommandStatus(information, Uris.Register, settings);
        }

        public ActionStatus SetNetworkTechnologyPreference(int networkMode, string networkBand)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.SetNetworkTechnologyPreference);
            // Uses the same cache id and lifetime as GetNetworkTechnologyPreference.
            settings.SetEndpoint(CacheSettings.NetworkTechnologiePreferenceId);
            settings.SetTimeout(CacheSettings.NetworkTechnologiePreferenceDuration);
            settings.SetRequestTimeout(RequestsTimeouts.Default.SetNetworkTechnologyPreference);

            var technology = new NetworkTechnology
            {
                NetworkMode = networkMode,
                NetworkBand = networkBand
            };

            return SendCommandStatus(technology, Uris.NetworkTechnologyPreference, settings);
        }

        public ActionStatus SetWifiInfo(BasicWifiInfo info)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(ErrorMessages.SetWifiInfo);
            // Sends the given object as received. SetWifiEnabled calls this method after changing
            // only the enable and restart flags of a freshly read object.
            settings.SetRequestTimeout(RequestsTimeouts.Default.WifiInfo);
            return SendCommandStatus(info, Uris.BasicWifi, settings);
        }

        public string GetSmsStorageName()
        {
            // Comes from settings, with no request to the router.
            return WebTrotterSettings.Default.SmsStorageName;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Called by dynamic external method.")]
        public void SendPdu(string data, int length)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(DORLATO.Dashboard.Resources.Core.ErrorMessages.SimSmsSendingFailed);
            settings.SetRequestTimeout(RequestsTimeouts.Default.SendSms);

            // Index -1 and the current local time are sent with every PDU. Data and length are
            // passed through unchanged.
            var message = new PduInfo
            {
                Index = -1,
                PDU = data,
                Length = length,
                Date = DateTime.Now
            };

            try
            {
                SendCommandStatus(message, Uris.SendSmsPdu, settings);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (NotSupportedException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SimMessageUnsentException(e);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Called by dynamic external method.")]
        public void SendSms(Sms message, bool allowConcatenate)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(DORLATO.Dashboard.Resources.Core.ErrorMessages.SimSmsSendingFailed);
            settings.SetRequestTimeout(RequestsTimeouts.Default.SendSms);

            // Both numbers are formatted in international form. A null User, Center or Message
            // throws here, before the try block, so that exception is not wrapped.
            var receiver = message.User.Number.FormatInternational();
            var center = message.Center.Number.FormatInternational();
            var messageSend = new SendSmsMessage
            {
                Index = -1,
                Phones = new string[] { receiver },
                Content = message.Message,
                Length = message.Message.Length,
                Date = message.DateTimeOffSet.DateTime.ToString(WebTrotterSettings.Default.DateTimeFormat),
                Sca = center,
            };

            // Reserved is set to 1 only when concatenation is allowed. Otherwise it keeps its
            // default.
            if (allowConcatenate)
                messageSend.Reserved = 1;

            try
            {
                SendCommandStatus(messageSend, Uris.SendPlainTextSms, settings);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SimMessageUnsentException(e);
            }
        }

        public ActionStatus DeleteSms(int index)
        {
            RequestOptions settings = new RequestOptions();
            settings.SetHostName(SimErrorMessages.SmsDelete);
            settings.SetRequestTimeout(RequestsTimeouts.Default.DeleteSms);

            // Only the storage index is sent. The result of deleting a missing index is whatever
            // status the router returns.
            var messageToDelete = new IndexAction
            {
                Index = index
            };
            return SendCommandStatus(messageToDelete, Uris.DeleteSms, settings);
        }

        public Uri GetConfigurationUri()
        {
            // The host comes from GetServerAddress, so building this URI may run the gateway
            // search, and it throws when no gateway can be found.
            var builder = new UriBuilder
            {
                Scheme = Uri.UriSchemeHttp,
                Host = GetServerAddress().ToString(),
                Path = WebUris.Default.ConfigurationPage
            };
            return builder.Uri;
        }

        private void OnAdapterSetProcedure(Adapter value)
        {
            // _gateway is cleared without taking _gatewayLock. The next GetServerAddress then runs
            // a new search against this adapter.
            _gateway = null;
            if (value == null)
            {
                TraceWriter.WriteLine(TraceWriterLevel.Development, DiagnosticSwitches.SmsTraceSwitch, "OnAdapterSetProcedure: _gateway=null");
                return;
            }
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Development, DiagnosticSwitches.SmsTraceSwitch,
                "OnAdapterSetProcedure: _gateway=null (was {0} ; address:{1}, mask:{2},gateway:{3})", value.FriendlyName, value.IPAddress, value.MaskAddress, value.GatewayAddress);

        }

        /// <summary>
        /// Reads the Wi-Fi settings and turns the router's WifiEnable value into a bool through
        /// DashboardConverters.IsEnabledFlag.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2136:TransparencyAnnotationsShouldMatch", Justification = "Internal.")]
        internal bool IsWifiEnabled()
        {
            var connection = GetBasicWifiInfo();
            return DashboardConverters.IsEnabledFlag(connection.WifiEnable);
        }

        /// <summary>
        /// Reads the Wi-Fi settings before writing, and returns Success without sending anything
        /// when the state already matches. Otherwise it sends back the same object with the new
        /// enable flag and a restart flag set.
        /// </summary>
        internal ActionStatus SetWifiEnabled(bool enable)
        {
            var connection = GetBasicWifiInfo();
            if (DashboardConverters.IsEnabledFlag(connection.WifiEnable) == enable)
                return ActionStatus.Success;

            connection.WifiEnable = DashboardConverters.BoolToInt(enable);
            connection.WifiRestart = DashboardConverters.BoolToInt(true);
            return SetWifiInfo(connection);
        }
     }
}
