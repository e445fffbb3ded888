/*
 * Collects usage figures for a report. Initialize loads the stored report and subscribes to the
 * events of the services set beforehand, and each handler writes, under one lock, into the session
 * being filled. On each run of the service, CloseSession swaps in a fresh session and completes
 * the old one with its end byte counts, state durations, SIM identity, phone book, services bar
 * and switch mode, then appends it to the stored report and saves it. AddSession drops the oldest
 * sessions beyond the configured maximum. SendReport posts the report as XML to the operator's
 * report address once enough sessions wait, and clears them only when the post succeeds.
 */
using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.BusinessEntities.Report;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Writes the usage report: what happens to the connections during a session (mobile
    /// connection and SIM registration events and the time in each state, errors, refused access
    /// point names, switch proposals, the parts of the session by main connection, the bytes of
    /// the mobile and Wi-Fi connections, the messages counted, the phone book, the services bar,
    /// the balance refreshes). At each interval of the report configuration the session is closed
    /// into the stored report, which keeps the latest sessions up to the maximum the configuration
    /// allows, and a new session begins.
    /// </summary>
    internal sealed class ReportsService : BaseService, IReportsService
    {
        /// <summary>
        /// Name of the file the report is stored in.
        /// </summary>
        internal const string ReportFileName = "Reports";

        /// <summary>
        /// Handed to every new session as its MaxErrorsCount.
        /// </summary>
        private const int MaxErrorsCount = 10;

        /// <summary>
        /// Time between two closed sessions until a report configuration gives one.
        /// </summary>
        private static readonly TimeSpan DefaultInterval = TimeSpan.FromHours(1);

        /// <summary>
        /// Guards _session and the last-seen state fields. Handlers of other services and
        /// CloseSession change them only under this lock, so each event lands either in the closing
        /// session or in the next one.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Holds the closed sessions between runs, kept in the file named by ReportFileName until
        /// SendReport posts them.
        /// </summary>
        private readonly PersistentElement<Report> _report;
        /// <summary>
        /// Session receiving events now; CloseSession and Initialize replace it, and nothing else
        /// does.
        /// </summary>
        private ReportSession _session;
        private ReportConfiguration _configuration;
        private IDongleService _dongleService;
        private IWifiService _wifiService;
        private IConnectionManager _connectionManager;
        private IConnectionSwitcherService _connectionSwitcherService;
        private IConnectionStatsService _connectionStatsService;
        private IMobileNetworkInfoService _mobileNetworkInfoService;
        private IQosService _qosService;
        private IOperatorConfigurationService _operatorConfigurationService;
        private IUpdaterService<ConfigurationUpdateInfo> _configurationUpdateService;
        private IWifiAuthenticatorService _wifiAuthenticatorService;
        private IServicesBarItemsService _servicesBarItemsService;
        private IMainConnectionService _mainConnectionService;
        private INotificationWindowsService _notificationWindowsService;
        private IUpdaterService<UserConsumptionInfo> _consumptionService;
        private UserSettings _userSettings;
        /// <summary>
        /// These fields keep the last states seen across sessions, so the first change in a new
        /// session still records the state it leaves. Before any event they hold Unconnected, the
        /// enum default and null.
        /// </summary>
        private ConnectionState _mobileConnectionState = ConnectionState.Unconnected;
        private RegistrationState _registrationState;
        private string _networkName;

        /// <summary>
        /// The session created here comes before any dependency is set, so it has no start byte
        /// figures, and Initialize replaces it. Until SetConfiguration gives an interval, sessions
        /// close every hour.
        /// </summary>
        public ReportsService()
        {
            _report = new PersistentElement<Report> { FileName = ReportFileName };
            _session = CreateSession();
            _configuration = new ReportConfiguration();
            Interval = DefaultInterval;
            ExecuteAtStart = false;
        }

        public override string FriendlyName
        {
            get { return "ReportsService"; }
        }

        /// <summary>
        /// Gets the session being written.
        /// </summary>
        internal ReportSession CurrentSession
        {
            get { return _session; }
        }

        /// <summary>
        /// Gets the stored report.
        /// </summary>
        internal Report Report
        {
            get { return _report.Element; }
        }

        #region Dependencies

        /// <summary>
        /// The dependency setters only store the reference. They must run before Initialize, which
        /// subscribes only to services already set and takes start byte figures from the stats
        /// service.
        /// </summary>
        public IDongleService DongleService
        {
            get { return _dongleService; }
            set { _dongleService = value; }
        }

        public IWifiService WifiService
        {
            get { return _wifiService; }
            set { _wifiService = value; }
        }

        public void SetConnectionManager(IConnectionManager value)
        {
            _connectionManager = value;
        }

        public void SetConnectionSwitcherService(IConnectionSwitcherService value)
        {
            _connectionSwitcherService = value;
        }

        public void SetConnectionStatsService(IConnectionStatsService value)
        {
            _connectionStatsService = value;
        }

        public void SetMobileNetworkInfoService(IMobileNetworkInfoService value)
        {
            _mobileNetworkInfoService = value;
        }

        public void SetQosService(IQosService value)
        {
            _qosService = value;
        }

        public void SetOperatorConfigurationService(IOperatorConfigurationService value)
        {
            _operatorConfigurationService = value;
        }

        public void SetConfigurationUpdateService(IUpdaterService<ConfigurationUpdateInfo> value)
        {
            _configurationUpdateService = value;
        }

        public void SetWifiAuthenticatorService(IWifiAuthenticatorService value)
        {
            _wifiAuthenticatorService = value;
        }

        public void SetServicesBarItemsService(IServicesBarItemsService value)
        {
            _servicesBarItemsService = value;
        }

        public void SetMainConnectionService(IMainConnectionService value)
        {
            _mainConnectionService = value;
        }

        public void SetUserSettings(UserSettings value)
        {
            _userSettings = value;
        }

        public void SetNotificationWindowsService(INotificationWindowsService value)
        {
            _notificationWindowsService = value;
        }

        public void SetConsumptionService(IUpdaterService<UserConsumptionInfo> value)
        {
            _consumptionService = value;
        }

        /// <summary>
        /// Takes the report configuration: the interval (in minutes) between two closed sessions
        /// and the number of sessions kept. An interval of zero or less keeps the current one.
        /// </summary>
        public void SetConfiguration(ReportConfiguration configuration)
        {
            // A null configuration leaves both the limits and the interval unchanged.
            if (configuration == null)
            {
                return;
            }
            _configuration = configuration;
            // Example: an Interval of 30 closes sessions every 30 minutes. An Interval of 0 keeps
            // the previous interval, one hour by default, while the MaxSessions and MinSessions of
            // the new configuration still apply.
            if (configuration.Interval > 0)
            {
                Interval = TimeSpan.FromMinutes(configuration.Interval);
            }
        }

        #endregion

        /// <summary>
        /// Loads the stored report and listens to the services whose events are reported.
        /// </summary>
        public void Initialize()
        {
            // Load reads back the sessions saved earlier, so sessions not yet sent remain for the
            // next send.
            _report.Load();
            // The session begins again with the figures of the services now given.
            _session = CreateSession();

            if (_dongleService != null)
            {
                // Handlers are attached here and never removed, and several are lambdas. Calling
                // Initialize a second time would attach them again and count each event twice.
                _dongleService.ConnectionStateChanged += OnMobileConnectionStateChanged;
                _dongleService.ConnectionErrorOccured += OnConnectionError;
                _dongleService.UnallowedAccessPointName += OnUnallowedAccessPointName;
            }
            // The SMS store is reached through the SIM service; without a dongle or SIM service,
            // SMS events are not counted.
            ISmsStoreService sms = _dongleService == null || _dongleService.SimService == null ? null : _dongleService.SimService.SmsStoreService;
            if (sms != null)
            {
                // Each counter runs inside CountSms, under the lock. Received, sent, unsent and
                // draft count one per event, while restored and deleted add the number the event
                // carries.
                sms.ReceivedSms += (s, e) => CountSms(stats => stats.Received++);
                sms.SentSms += (s, e) => CountSms(stats => stats.Sent++);
                sms.UnsentSms += (s, e) => CountSms(stats => stats.Unsent++);
                sms.SmsDraft += (s, e) => CountSms(stats => stats.Draft++);
                sms.SmsRestored += (s, e) => CountSms(stats => stats.Restored += e.Element);
                sms.SmsSoftDeleted += (s, e) => CountSms(stats => stats.SoftDeleted += e.Element);
                sms.SmsHardDeleted += (s, e) => CountSms(stats => stats.HardDeleted += e.Element);
            }
            if (_consumptionService != null)
            {
                _consumptionService.RefreshRejected += (s, e) => CountBalance(balance => balance.RefreshRejected++);
                _consumptionService.UpdateSucceeded += (s, e) => CountBalance(balance => balance.RefreshSucceeded++);
                // Every ended update counts as executed, and only one ending in UpdateState.Error
                // also counts as failed. Example: three ends with one error give RefreshExecuted 3
                // and RefreshFailed 1.
                _consumptionService.UpdateEnded += (s, e) => CountBalance(balance => { balance.RefreshExecuted++; balance.RefreshFailed += e.State == UpdateState.Error ? 1 : 0; });
            }
            if (_mobileNetworkInfoService != null)
            {
                _mobileNetworkInfoService.RegistrationStateChanged += OnRegistrationStateChanged;
                _mobileNetworkInfoService.CellInfoChanged += OnCellInfoChanged;
            }
            if (_connectionSwitcherService != null)
            {
                _connectionSwitcherService.Switching += OnSwitchProposed;
                _connectionSwitcherService.SwitchAccepted += OnSwitchAccepted;
            }
            if (_wifiAuthenticatorService != null)
            {
                _wifiAuthenticatorService.AuthenticationException += OnWifiAuthenticationException;
            }
            if (_mainConnectionService != null)
            {
                _mainConnectionService.MainConnectionChanged += OnMainConnectionChanged;
            }
            if (_configurationUpdateService != null)
            {
                _configurationUpdateService.UpdateSucceeded += OnConfigurationUpdated;
            }
        }

        #region Session

        private ReportSession CreateSession()
        {
            // The session carries the application id only when the library factory exists.
            var session = new ReportSession { MaxErrorsCount = MaxErrorsCount };
            ILibraryFactory library = Factory.Instance.Library;
            if (library != null)
            {
                session.UpdaterId = library.ApplicationId;
            }
            // The bytes of the session are counted from the connections' figures at its start.
            if (_connectionStatsService != null)
            {
                // Reading Value takes the current totals. CloseSession uses the next session's
                // start figures as this one's end, so two consecutive sessions share one boundary
                // reading.
                session.Update.DataStats.StartStats = _connectionStatsService.MobileStats.Value;
                session.Update.WifiStats.StartStats = _connectionStatsService.WifiStats.Value;
            }
            return session;
        }

        /// <summary>
        /// Closes the current session into the stored report, then starts a new one.
        /// </summary>
        protected override void DoInternalWork()
        {
            CloseSession();
        }

        internal void CloseSession()
        {
            ReportSession session;
            lock (_syncRoot)
            {
                // The swap happens under the lock, so handlers running at the same moment write
                // into the new session. The old one is no longer reached by them and is completed
                // below without the lock.
                session = _session;
                _session = CreateSession();
                // The figures that begin the next session end this one.
                session.Update.DataStats.EndStats = _session.Update.DataStats.StartStats;
                session.Update.WifiStats.EndStats = _session.Update.WifiStats.StartStats;
                // Gives the last mobile and SIM state of the closing session its duration up to
                // now. The new session starts with empty duration lists, so the ongoing state
                // appears there only from its next change.
                EndStateChange(session.New.Durations.MobileConnection);
                EndStateChange(session.New.Durations.SimRegistration);
            }

            // The identity is read only when the SIM helper exists; otherwise UserId is left as
            // the session had it.
            if (_dongleService != null && _dongleService.SimService != null && _dongleService.SimService.SimHelper != null)
            {
                session.UserId = _dongleService.SimService.SimHelper.CurrentInfo.Identity;
            }
            IPhoneContactsService contacts = _dongleService == null || _dongleService.SimService == null ? null : _dongleService.SimService.PhoneContactsService;
            if (contacts != null)
            {
                session.Update.Phonebook.IsReady = contacts.IsReady;
                // When the phone book is not ready the count is 0 and Contacts is not read.
                session.Update.Phonebook.ItemsCount = contacts.IsReady ? contacts.Contacts.Count : 0;
            }
            IList<ServicesBarItem> items = _servicesBarItemsService == null ? null : _servicesBarItemsService.Items;
            if (items != null)
            {
                session.Update.ServicesBarItems.IsReady = true;
                session.Update.ServicesBarItems.ItemsCount = items.Count;
                // The items are copied into a new list, so adding or removing items in the
                // service's list later leaves this session's list as it was.
                session.Update.ServicesBarItems.Items = new List<ServicesBarItem>(items);
                session.Update.ServicesBarItems.IsCustomized = _servicesBarItemsService.CanEdit;
            }
            session.Update.Info.ReportsActivated = IsActive;
            if (_connectionSwitcherService != null)
            {
                session.Update.Switch.ClientMode = _connectionSwitcherService.Mode;
            }
            session.Update.UserSettings = _userSettings;
            // Every part is validated here, including the last one still open, which
            // OnMainConnectionChanged validates only when a next part begins.
            foreach (ReportPart part in session.New.Parts)
            {
                part.Validate();
            }
            session.Update.DataStats.Validate();
            session.Update.WifiStats.Validate();
            session.Validate();

            // The session is saved before sending, so a failed post keeps it on disk; SendReport
            // saves again only after a successful post.
            AddSession(_report.Element, session, _configuration.MaxSessions);
            _report.Save();
            SendReport();
        }

        /// <summary>
        /// Sends the stored report to the current operator's report service once it holds the
        /// sessions the configuration asks for (MinSessions, at least one); the sessions sent
        /// leave the store. A failure keeps them for the next time.
        /// </summary>
        internal void SendReport()
        {
            IOperatorConfiguration current = _operatorConfigurationService == null ? null : _operatorConfigurationService.Current;
            string url = current == null || current.Urls == null ? null : current.Urls.QualityReports;
            Report report = _report.Element;
            // Example: a MinSessions of 0 still needs one session, and a MinSessions of 3 with two
            // stored sessions returns and waits for the next close. With no operator configuration
            // or no report address, nothing is sent and sessions build up to MaxSessions.
            if (string.IsNullOrEmpty(url) || report.Sessions.Count < Math.Max(1, _configuration.MinSessions))
            {
                return;
            }

            try
            {
                // PostDate and ApplicationId are set on the stored report before the post and stay
                // set if it fails.
                report.PostDate = DateTime.Now;
                report.ApplicationId = Factory.Instance.Library.ApplicationId;
                Factory.Instance.Helpers.CreateWebHelper().PostData(url, XmlSerializerHelper.Serialize(report), new WebRequestOptions());
                // The sessions are cleared and the empty report is saved only after PostData
                // returns.
                report.Sessions.Clear();
                _report.Save();
            }
            catch (System.Net.WebException exception)
            {
                // Only a WebException is caught and traced here; the sessions stay stored for the
                // next close.
                TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch10, exception);
            }
        }

        /// <summary>
        /// Adds a closed session to the report, dropping the oldest sessions beyond the maximum
        /// kept; a maximum of zero or less keeps them all.
        /// </summary>
        internal static void AddSession(Report report, ReportSession session, int maxSessions)
        {
            report.Sessions.Add(session);
            if (maxSessions > 0 && report.Sessions.Count > maxSessions)
            {
                // Example: with maxSessions 5 and seven sessions after the add, indexes 0 and 1
                // are removed, the two added earliest.
                report.Sessions.RemoveRange(0, report.Sessions.Count - maxSessions);
            }
        }

        #endregion

        #region Events reported

        private void OnMobileConnectionStateChanged(object sender, ElementEventArgs<ConnectionState> e)
        {
            lock (_syncRoot)
            {
                // Each change is recorded twice: as an event, and as a pair from the previous
                // state to the new one whose duration the next change or the close fills in.
                _session.New.Events.MobileConnection.Add(new ReportEvent<ConnectionState, object> { Event = e.Element });
                AddStateChange(_session.New.Durations.MobileConnection, new ReportStateChanges<ConnectionState, object> { First = _mobileConnectionState, Second = e.Element });
                _mobileConnectionState = e.Element;
            }
        }

        private void OnConnectionError(object sender, ElementEventArgs<MobileConnectionException> e)
        {
            // A null exception is ignored; otherwise the error code and message are joined as
            // "code: message".
            if (e.Element == null)
            {
                return;
            }
            lock (_syncRoot)
            {
                _session.New.Errors.AddElement(e.Element.ErrorCode + ": " + e.Element.Message);
            }
        }

        private void OnUnallowedAccessPointName(object sender, ElementEventArgs<string> e)
        {
            lock (_syncRoot)
            {
                _session.New.UnallowedApn.AddElement(e.Element);
            }
        }

        private void OnRegistrationStateChanged(object sender, ElementEventArgs<MobileNetworkInformation> e)
        {
            lock (_syncRoot)
            {
                // The network name travels with the registration state, both in the event and in
                // the pair from the previous state and name to the new ones.
                _session.New.Events.SimRegistration.Add(new ReportEvent<RegistrationState, string> { Event = e.Element.RegistrationState, DataValue = e.Element.Name });
                AddStateChange(_session.New.Durations.SimRegistration, new ReportStateChanges<RegistrationState, object>
                    { First = _registrationState, FirstDataValue = _networkName, Second = e.Element.RegistrationState, SecondDataValue = e.Element.Name });
                _registrationState = e.Element.RegistrationState;
                _networkName = e.Element.Name;
            }
        }

        private void OnCellInfoChanged(object sender, ElementEventArgs<MobileNetworkInformation> e)
        {
            MobileNetworkInformation info = e.Element;
            // The cell record is built outside the lock because it reads only the event's data;
            // the current signal quality is cast to int.
            var cell = new ReportMobileCellInfo
            {
                CRegState = info.RegistrationState,
                CRegLac = info.Lac,
                CRegCellInfo = info.CellInfo,
                CopsAccesTechnology = info.AccessTechnology,
                OperatorCode = info.OperatorCode,
                DataNetQuality = (int)info.SignalQuality.Current
            };
            lock (_syncRoot)
            {
                _session.New.MobileCellInfo.Add(cell);
            }
        }

        private void OnSwitchProposed(object sender, CancelElementEventArgs<SwitchType> e)
        {
            lock (_syncRoot)
            {
                ReportSwitchInfo info = _session.Update.Switch;
                // Only ToWifi and To3G proposals are counted; other switch types are ignored.
                if (e.Element == SwitchType.ToWifi)
                {
                    info.ToWifiProposalCount++;
                }
                else if (e.Element == SwitchType.To3G)
                {
                    info.To3GProposalCount++;
                }
            }
        }

        private void OnSwitchAccepted(object sender, CancelElementEventArgs<SwitchType> e)
        {
            lock (_syncRoot)
            {
                ReportSwitchInfo info = _session.Update.Switch;
                // Acceptances are counted apart from proposals, so dividing accepted by proposed
                // gives the acceptance rate of each direction.
                if (e.Element == SwitchType.ToWifi)
                {
                    info.ToWifiProposalAccepted++;
                }
                else if (e.Element == SwitchType.To3G)
                {
                    info.To3GProposalAccepted++;
                }
            }
        }

        private void OnWifiAuthenticationException(object sender, ElementEventArgs<Exception> e)
        {
            if (e.Element == null)
            {
                return;
            }
            lock (_syncRoot)
            {
                // Only the exception's message is kept.
                _session.New.WifiAuthenticationErrors.AddElement(e.Element.Message);
            }
        }

        /// <summary>
        /// A change of main connection ends the running part of the session and opens a new one.
        /// </summary>
        private void OnMainConnectionChanged(object sender, EventArgs e)
        {
            // The type is read before the lock is taken, so it is the service's value at the
            // moment the handler runs.
            MainConnectionType type = _mainConnectionService.MainConnectionType;
            lock (_syncRoot)
            {
                List<ReportPart> parts = _session.New.Parts;
                if (parts.Count > 0)
                {
                    // The part that ends is validated now; the new part starts with only its main
                    // connection set.
                    parts[parts.Count - 1].Validate();
                }
                parts.Add(new ReportPart { MainConnection = type });
            }
        }

        private void CountSms(Action<ReportSmsStats> count)
        {
            lock (_syncRoot)
            {
                // The counter runs under the lock, so it always updates the session current at
                // that moment, even while a close is swapping sessions.
                count(_session.Update.SmsStats);
            }
        }

        private void CountBalance(Action<ReportBalance> count)
        {
            lock (_syncRoot)
            {
                count(_session.Update.Balance);
            }
        }

        /// <summary>
        /// A state change begins when it is added; it ends at the next change of its list, or
        /// when the session is closed, which gives it its duration.
        /// </summary>
        private static void AddStateChange<T>(List<ReportStateChanges<T, object>> changes, ReportStateChanges<T, object> change)
        {
            // Ending the previous change first means that at most one change per list, the last
            // one, lacks a duration.
            EndStateChange(changes);
            changes.Add(change);
        }

        private static void EndStateChange<T>(List<ReportStateChanges<T, object>> changes)
        {
            if (changes.Count > 0)
            {
                ReportStateChanges<T, object> last = changes[changes.Count - 1];
                // The duration runs from the change's Start to now; an empty list has nothing to
                // end.
                last.DurationValue = DateTime.Now - last.Start;
            }
        }

        private void OnConfigurationUpdated(object sender, DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<ConfigurationUpdateInfo> e)
        {
            // Only a report configuration marked Reliable is applied. SetConfiguration takes no
            // lock, and its session limits take effect at the next close.
            if (e.Info != null && e.Info.Report != null && e.Info.Report.Reliable)
            {
                SetConfiguration(e.Info.Report);
            }
        }

        #endregion
    }
}
