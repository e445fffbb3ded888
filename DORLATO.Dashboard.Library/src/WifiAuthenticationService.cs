/*
 * Drives captive-portal (hotspot) login and log-off for the main Wi-Fi connection, using
 * credentials taken from the SIM or, failing that, from a time-stamped copy saved to a file.
 * Setters inject the collaborators, and Initialize then subscribes to Wi-Fi and SIM events and
 * builds the authenticator, so the setters must run before it. Each refresh cycle calls
 * DoInternalWork, which calls Authenticate when a connection and an identity are available.
 * Authenticate raises start and end events around the login, then records the outcome on the
 * connection and picks the next refresh Interval. SIM readiness, a received phone number and every
 * login attempt refresh the persisted credentials.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Library.Properties;

using System;
using DORLATOLog = DORLATO.Dashboard.Core.TraceWriter;
using System.Text.RegularExpressions;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using WifiProfile = DORLATO.Dashboard.Core.BusinessEntities.WifiProfile;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using Factory = DORLATO.DashBoard.Core.Factory;

#region Dashboard
namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Handle HotSpot authentication
    /// </summary>
    internal sealed class WifiAuthenticationService : BaseService, IRefreshService, IService, IWifiAuthenticatorService
    {
        /// <summary>
        /// Collaborators set through the public setters; Initialize, Authenticate and the event
        /// handlers dereference them without null checks.
        /// </summary>
        private IWifiService wifiService;
        private ISimService simService;
        private ICommandsProxy commandsProxy;
        private IQosService qosService;
        private IPluginsService pluginsService;
        /// <summary>
        /// Holds the last IMSI and phone number read from the SIM plus the time they were saved; it
        /// is the fallback identity when the SIM is not ready.
        /// </summary>
        private PersistentElement<StampedHotspotAuthenticationParams> authenticationParamsStore;

        public WifiAuthenticationService()
        {
            AvoidQuickRefresh = false;
            SwallowErrors = true;

            // Loading in the constructor means a saved identity is usable by the first refresh,
            // before any SIM event arrives.
            PersistentElement<StampedHotspotAuthenticationParams> store = new PersistentElement<StampedHotspotAuthenticationParams>();
            store.FileName = DORLATO.Dashboard.Library.Properties.Wifi.Default.AuthenticationParamsFileName;
            SetAuthenticationParamsStore(store);
            GetAuthenticationParamsStore().Load();
        }

        public override string FriendlyName
        {
            get
            {
                return StringResolver.GetString(-940360165);
            }
        }

        public IWifiService GetWifiService()
        {
            return wifiService;
        }

        public void SetWifiService(IWifiService wifiService)
        {
            this.wifiService = wifiService;
        }

        public ISimService GetSimService()
        {
            return simService;
        }

        public void SetSimService(ISimService simService)
        {
            this.simService = simService;
        }

        public ICommandsProxy GetCommandsProxy()
        {
            return commandsProxy;
        }

        public void SetCommandsProxy(ICommandsProxy commandsProxy)
        {
            this.commandsProxy = commandsProxy;
        }

        public IQosService GetQosService()
        {
            return qosService;
        }

        public void SetQosService(IQosService qosService)
        {
            this.qosService = qosService;
        }

        public IPluginsService GetPluginsService()
        {
            return pluginsService;
        }

        public void SetPluginsService(IPluginsService pluginsService)
        {
            this.pluginsService = pluginsService;
        }

        /// <summary>
        /// Created in Initialize; Authenticate and LogOff(WifiConnection) call it, so they require
        /// Initialize to have run.
        /// </summary>
        private IAuthenticator Authenticator { get; set; }

        /// <summary>
        /// Read from the Wi-Fi service on every access, so two reads can return null or different
        /// objects when the connection changes in between.
        /// </summary>
        public WifiConnection Connection
        {
            get
            {
                return GetWifiService().MainConnection;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                return (Connection != null && Connection.AuthenticationState == ConnectionState.Authenticated);
            }
        }

        protected PersistentElement<StampedHotspotAuthenticationParams> GetAuthenticationParamsStore()
        {
            return authenticationParamsStore;
        }

        private void SetAuthenticationParamsStore(PersistentElement<StampedHotspotAuthenticationParams> authenticationParamsStore)
        {
            this.authenticationParamsStore = authenticationParamsStore;
        }

        public event EventHandler AuthenticationStart;

        public event EventHandler<ElementEventArgs<Exception>> AuthenticationException;

        public event EventHandler AuthenticationEnd;

        public event EventHandler LogOffEnd;

        /// <summary>
        /// Call once, after all setters; every call adds another set of handlers.
        /// </summary>
        public void Initialize()
        {
            // connections
            GetWifiService().Connected += new EventHandler<ConnectionEventArgs<WifiProfile>>(WifiService_Connected);
            GetWifiService().MainConnectionProfileTypeChanged += new EventHandler(WifiService_MainConnectionProfileTypeChanged);
            GetSimService().SimReady += new EventHandler(SimService_SimReady);
            GetSimService().MsisdnService.PhoneNumberReceived += new EventHandler(MsisdnService_PhoneNumberReceived);
            // authenticator
            Authenticator = Factory.Instance.Authenticator.CreateAuthenticator();
            Authenticator.CommandsProxy = GetCommandsProxy();
            Authenticator.PluginsService = GetPluginsService();
            Authenticator.Navigating += new EventHandler<CancelElementEventArgs<Uri>>(Authenticator_Navigating);
            Authenticator.Authenticating += new EventHandler<ElementEventArgs<AuthenticationInfo>>(Authenticator_Authenticating);
        }

        private void MsisdnService_PhoneNumberReceived(object sender, EventArgs e)
        {
            UpdateAuthenticationParams();
        }

        private void SimService_SimReady(object sender, EventArgs e)
        {
            UpdateAuthenticationParams();
        }

        /// <summary>
        /// Takes the first capture group of the login user name as a phone number and offers it to
        /// the MSISDN service at the configured Wi-Fi priority.
        /// </summary>
        private void Authenticator_Authenticating(object sender, ElementEventArgs<AuthenticationInfo> e)
        {
            Match match = RegexHelper.RegexMatch(e.Element.UserName, DORLATO.Dashboard.Library.Properties.PhoneNumber.Default.UserNamePattern);

            if (match.Success)
            {
                string number = match.Groups[1].Value;

                // Skips the update when that priority is not allowed or the number is unchanged,
                // which avoids redundant writes and log lines.
                if (CanUpdatePhoneNumber(number, DORLATO.Dashboard.Library.Properties.Wifi.Default.MsisdnRetrievalPriority))
                {
                    GetSimService().MsisdnService.UpdatePhoneNumber(number, DORLATO.Dashboard.Library.Properties.Wifi.Default.MsisdnRetrievalPriority);
                    DORLATOLog.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch20, StringResolver.GetString(-940360188));
                }
            }
        }

        private bool CanUpdatePhoneNumber(string number, int priority)
        {
            return (GetSimService().MsisdnService.CanUpdatePhoneNumber(priority) && GetSimService().MsisdnService.CurrentNumber != number);
        }

        /// <summary>
        /// Blocks any navigation by the authenticator that the QoS service cannot route over Wi-Fi;
        /// a false return from MakeUrlUseWifi becomes Cancel = true.
        /// </summary>
        private void Authenticator_Navigating(object sender, CancelElementEventArgs<Uri> e)
        {
            e.Cancel = !GetQosService().MakeUrlUseWifi(e.Element);

            if (e.Cancel)
                DORLATOLog.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch01, StringResolver.GetString(-940360107), e.Element);
        }

        /// <summary>
        /// True only with a main connection and either a ready SIM with an IMSI or a saved identity
        /// still inside its validity period.
        /// </summary>
        public bool CanAuthenticate()
        {
            return (Connection != null && CanAuthenticateIdentity());
        }

        /// <summary>
        /// Attempt to authenticate current connection if any and credentials are available
        /// </summary>
        public void Authenticate(WifiConnection connection)
        {
            // Connections that are null, lack ConnectionInfo or do not support authentication are
            // ignored without events or state changes.
            if (!CanAuthenticateConnection(connection))
                return;

            byte[] mac = connection.MacAddress;

            // Without a MAC address the login parameters cannot be completed, so the attempt stops
            // before AuthenticationStart fires.
            if (mac == null)
            {
                DORLATOLog.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch01, StringResolver.GetString(-940359791), connection.Ssid);
                return;
            }

            AuthenticationInfo authenticationInfo = null;
            // SIM credentials win; the saved ones are used only when the SIM is not ready, and
            // null here means neither source is usable.
            AuthenticationParams authenticationParams = GetAuthenticationParams();

            if (authenticationParams == null)
            {
                DORLATOLog.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch01, StringResolver.GetString(-940359755), connection.Ssid);
                return;
            }

            // Refreshes the saved copy from the SIM, when allowed, so a successful SIM-based
            // attempt also renews the saved stamp.
            UpdateAuthenticationParams();

            // update connection
            authenticationParams.MacAddress = BitConverter.ToString(mac);
            // The MAC set above comes from BitConverter.ToString as hyphen-separated hex pairs, so
            // bytes 0x0A and 0xFF give "0A-FF".
            authenticationParams.ConnectionInfo = connection.ConnectionInfo;

            // trigger auth start
            if (AuthenticationStart != null)
                AuthenticationStart(this, EventArgs.Empty);

            // try to login
            try
            {
                // update connection state
                connection.AuthenticationState = ConnectionState.Authenticating;
                // get authentication information
                authenticationInfo = Authenticator.LogIn(authenticationParams);

                // Each exception collected during the login is raised as its own
                // AuthenticationException event; the login itself is not treated as failed because
                // of them.
                if (authenticationInfo.Exceptions != null)
                    foreach (Exception x in authenticationInfo.Exceptions)
                        if (AuthenticationException != null)
                            AuthenticationException(this, new ElementEventArgs<Exception>(x));
            }
            finally
            {
                // check if we have cancelled authentication
                if (!CanAuthenticate() && IsAuthenticatedMode(authenticationInfo))
                    try
                    {
                        // Reached when the login succeeded but the connection or identity
                        // disappeared meanwhile: the session is logged off and the result cleared
                        // so the connection is marked not authenticated.
                        DORLATOLog.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch01, StringResolver.GetString(-940359734), connection.Ssid);
                        // If LogIn threw, authenticationInfo is still null here, so
                        // AdjustAuthenticationState records NotAuthenticated and the shorter or
                        // longer non-authenticated interval applies.
                        authenticationInfo = null;
                        LogOff();
                    }
                    catch (Exception exception)
                    {
                        DORLATOLog.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch01, exception);
                    }

                // adjust interval
                Interval = AdjustAuthenticationState(connection, authenticationInfo);

                // trigger auth end
                if (AuthenticationEnd != null)
                    AuthenticationEnd(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Logs off whatever the main connection is at call time; it does nothing when there is
        /// none.
        /// </summary>
        public void LogOff()
        {
            LogOff(Connection);
        }

        private bool CanAuthenticateIdentity()
        {
            // The saved identity counts only while its stamp is valid, so an expired file alone
            // does not allow authentication.
            return (IsSimReady() || IsPersistentPhoneNumberValid(GetAuthenticationParamsStore().Element));
        }

        private bool IsSimReady()
        {
            // A ready SIM without an IMSI is treated as not ready.
            return (GetSimService().IsSimReady && !String.IsNullOrEmpty(GetSimService().SimHelper.CurrentInfo.Imsi));
        }

        private bool IsPersistentPhoneNumberValid(StampedHotspotAuthenticationParams stampedHotspotAuthenticationParams)
        {
            // The stamp must lie in the past and within the validity period; with a 30-day period,
            // a stamp 2 days old passes, while one 31 days old or one in the future fails.
            return (stampedHotspotAuthenticationParams.Stamp < DateTime.Now && stampedHotspotAuthenticationParams.Stamp > (DateTime.Now - DORLATO.Dashboard.Library.Properties.Wifi.Default.AuthenticationStampValidityPeriod));
        }

        private AuthenticationParams GetAuthenticationParams()
        {
            // Returns null when neither the SIM nor a valid saved identity is available.
            return GetSimAuthenticationParams() ?? GetPersistentAuthenticationParams();
        }

        private AuthenticationParams GetSimAuthenticationParams()
        {
            if (IsSimReady())
            {
                AuthenticationParams authenticationParams = new AuthenticationParams();
                authenticationParams.Imsi = GetSimService().SimHelper.CurrentInfo.Imsi;
                // The phone number may still be empty if the MSISDN service has not received one;
                // the IMSI alone already makes these parameters usable.
                authenticationParams.PhoneNumber = GetSimService().MsisdnService.CurrentNumber;

                return authenticationParams;
            }

            return null;
        }

        private AuthenticationParams GetPersistentAuthenticationParams()
        {
            // Returns the stored element itself rather than a new object.
            if (IsPersistentPhoneNumberValid(GetAuthenticationParamsStore().Element))
                return GetAuthenticationParamsStore().Element;

            return null;
        }

        private void UpdateAuthenticationParams()
        {
            // When the SIM helper forbids saving credentials, the stored file keeps its old
            // contents and stamp.
            if (!GetSimService().SimHelper.CanSaveAuthenticationCredentials)
                return;

            AuthenticationParams authenticationParams = GetSimAuthenticationParams();

            if (authenticationParams == null)
                return;

            // Overwrites IMSI and number together and restamps with the current time, so each SIM
            // event or login restarts the validity period.
            GetAuthenticationParamsStore().Element.Imsi = authenticationParams.Imsi;
            GetAuthenticationParamsStore().Element.PhoneNumber = authenticationParams.PhoneNumber;
            GetAuthenticationParamsStore().Element.Stamp = DateTime.Now;
            GetAuthenticationParamsStore().Save();

            DORLATOLog.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch01, StringResolver.GetString(-940359936), DORLATO.Dashboard.Library.Properties.Wifi.Default.AuthenticationStampValidityPeriod);
        }

        /// <summary>
        /// Runs only when CanAuthenticate holds, so with no connection or identity the cycle does
        /// nothing and the Interval stays as it was.
        /// </summary>
        protected override void DoInternalWork()
        {
            if (CanAuthenticate())
                Authenticate(Connection);
        }

        private TimeSpan AdjustAuthenticationState(WifiConnection connection, AuthenticationInfo authenticationInfo)
        {
            // A refresh during the login or log-off put the same connection, read again, in its place.
            WifiConnection current = Connection;
            // Reference-different but equal objects also get the outcome; the nested call sees
            // Connection equal to its argument by reference, so it recurses only once and its
            // interval is discarded.
            if (current != connection && Equals(current, connection))
                AdjustAuthenticationState(current, authenticationInfo);

            // A null result records AuthMode None; Unknown and None both count as not
            // authenticated below.
            connection.AuthMode = (authenticationInfo != null ? authenticationInfo.Mode : AuthenticationMode.None);

            if (IsAuthenticatedMode(authenticationInfo))
                connection.AuthenticationState = ConnectionState.Authenticated;
            else
                connection.AuthenticationState = ConnectionState.NotAuthenticated;

            // get interval
            if (connection.AuthenticationState == ConnectionState.Authenticated)
                return DORLATO.Dashboard.Library.Properties.Wifi.Default.WisprAuthenticatedInterval;
            else
                return DORLATO.Dashboard.Library.Properties.Wifi.Default.WisprNotAuthenticatedInterval;
        }

        private static bool IsAuthenticatedMode(AuthenticationInfo authenticationInfo)
        {
            // Only a result with a concrete mode, neither Unknown nor None, means the portal
            // accepted the login.
            return authenticationInfo != null && authenticationInfo.Mode != AuthenticationMode.Unknown && authenticationInfo.Mode != AuthenticationMode.None;
        }

        protected override void OnStopped()
        {
            // Logs off before the base class finishes stopping, so the session does not outlive
            // the service.
            LogOff();
            base.OnStopped();
        }

        private void LogOff(WifiConnection connection)
        {
            // Same eligibility test as Authenticate, so unsupported connections are never sent a
            // log-off.
            if (!CanAuthenticateConnection(connection))
                return;

            if (connection.AuthenticationState != ConnectionState.NotAuthenticated)
            {
                // A null result records mode Unknown and true records None; both leave the
                // connection NotAuthenticated, while false changes nothing but still raises
                // LogOffEnd.
                bool? disconnected = Authenticator.LogOff(connection.ConnectionInfo);

                if (!disconnected.HasValue)
                    AdjustAuthenticationState(connection, new AuthenticationInfo() { Mode = AuthenticationMode.Unknown });
                else if (disconnected.Value)
                    AdjustAuthenticationState(connection, new AuthenticationInfo() { Mode = AuthenticationMode.None });

                // trigger loff end
                if (LogOffEnd != null)
                    LogOffEnd(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shared gate for login and log-off: a connection, its ConnectionInfo and the
        /// authentication support flag must all be present.
        /// </summary>
        private static bool CanAuthenticateConnection(WifiConnection connection)
        {
            return (connection != null && connection.ConnectionInfo != null && connection.ConnectionInfo.SupportsAuthentication);
        }

        private void WifiService_Connected(object sender, ConnectionEventArgs<WifiProfile> e)
        {
            UpdateSettings();
        }

        private void WifiService_MainConnectionProfileTypeChanged(object sender, EventArgs e)
        {
            // Besides updating ping use, a profile change triggers an immediate refresh so
            // authentication is re-evaluated for the new profile.
            UpdateSettings();
            Refresh();
        }

        private void UpdateSettings()
        {
            // Ping is used only while connected to a profile that is not Retail; with no
            // connection it is switched off.
            GetQosService().UsePing = (Connection != null && Connection.ProfileType != ProfileType.Retail);
        }
    }
}
#endregion
