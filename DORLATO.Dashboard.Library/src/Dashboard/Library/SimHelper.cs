/*
 * Drives the SIM, network, SMS, phonebook and Wi-Fi features of one device through an AT helper
 * that a plug-in selector picks for that device. Setting CompositeDevice frees the previous port,
 * clears the shared SIM info and binds the newly selected helper to the device and the SIM
 * context. Each operation then checks or reselects that helper and fetches the part it needs,
 * throwing when that part is absent. AcquirePort must succeed before commands run, and PIN entry
 * moves the SIM between locked and ready, raising SimLocked or SimReady on each change. Helper
 * callbacks become this class's events, and FreePort or Dispose return the SIM to idle.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Settings.ApplicationScope;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;
using NetworkSelectionStatus = DORLATO.DashBoard.Core.BusinessEntities.NetworkSelectionStatus;
using PinAction = DORLATO.DashBoard.Core.BusinessEntities.PinAction;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Runs the SIM, network, SMS and phonebook operations of the current device. The work is
    /// done by the AT helper that the device plug-ins offer for that device: among the plug-ins
    /// of the SIM helpers group, the one whose support metric for the device is best.
    /// </summary>
    internal sealed class SimHelper : ISimHelper
    {
        /// <summary>
        /// Guards the choice of device and AT helper. The CompositeDevice setter and
        /// CheckCommandsHelpers select under it, and OnSelectedATHelperChanged checks it to tell a
        /// change raised by that selection from one raised elsewhere.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Serialises PIN entry only. It is separate from _syncRoot, so a PasswordNeeded handler
        /// that waits for the user does not hold up a change of device.
        /// </summary>
        private readonly object _pinRoot = new object();
        private readonly SimContext _simContext;
        /// <summary>
        /// Readonly and handed out through CurrentInfo. It is cleared, not replaced, when the
        /// device changes, so references held by callers stay valid.
        /// </summary>
        private readonly SimGeneralInfo _currentInfo;
        private ILockHelper _lockHelper;
        private ISelector<CompositeDevice, IATSimHelper> _selector;
        private IATSimHelper _atHelper;
        private CompositeDevice _compositeDevice;
        private SimRepository _currentRepository;
        /// <summary>
        /// SetReady clears the locked flag and SetLocked clears the ready flag, so after either
        /// call the two are never both true; FreePort clears both.
        /// </summary>
        private bool _isReady;
        private bool _isLocked;
        /// <summary>
        /// Starts true, because no port is held until AcquirePort succeeds.
        /// </summary>
        private bool _isIdle;
        private bool _disposed;

        public SimHelper()
        {
            _simContext = new SimContext();
            _currentInfo = new SimGeneralInfo();
            _isIdle = true;
        }

        #region Events

        /// <summary>
        /// CommandExecuting and CommandExecuted are raised only around RunLockedCommandsSet groups,
        /// and the second one is raised even when the group fails.
        /// </summary>
        public event EventHandler CommandExecuting;
        public event EventHandler CommandExecuted;
        public event EventHandler<PasswordNeededEventArgs> PasswordNeeded;
        public event EventHandler<PasswordNeededEventArgs> PasswordFailed;
        public event EventHandler RegistrationNotification;
        public event EventHandler IsImsiReady;
        public event EventHandler SimReady;
        public event EventHandler SimLocked;
        public event EventHandler SimIdle;
        public event EventHandler<ElementEventArgs<SmsContainerPosition>> SmsArrived;
        public event EventHandler PortClosed;
        public event EventHandler<ElementEventArgs<Exception>> SimError;
        public event EventHandler<ElementEventArgs<PinAction>> PinEdited;
        /// <summary>
        /// Raised when the selector offers another helper for the current device, or when the
        /// device information part asks for a reload; this class does not reload anything by
        /// itself.
        /// </summary>
        public event EventHandler DeviceNeedsReload;

        #endregion

        #region Properties

        public SimContext SimContext
        {
            get { return _simContext; }
        }

        public SimGeneralInfo CurrentInfo
        {
            get { return _currentInfo; }
        }

        /// <summary>
        /// Gets or sets the repository of the inserted SIM; the manual operator chosen for that
        /// SIM is kept in it.
        /// </summary>
        public SimRepository CurrentRepository
        {
            get { return _currentRepository; }
            set { _currentRepository = value; }
        }

        /// <summary>
        /// Gets or sets the device the commands go to. Setting another device frees the port of
        /// the previous one and selects the AT helper of the new one.
        /// </summary>
        public CompositeDevice CompositeDevice
        {
            get { return _compositeDevice; }
            set
            {
                lock (_syncRoot)
                {
                    // Setting the same instance again keeps the open port and the helper; only a
                    // different reference, or null, goes on.
                    if (ReferenceEquals(_compositeDevice, value))
                    {
                        return;
                    }

                    // The port is freed through the old helper, so this has to run before the
                    // helper is replaced below.
                    FreePort();
                    _compositeDevice = value;
                    // Cleared before the new device's network information is attached, so nothing
                    // read from the previous SIM survives.
                    _currentInfo.Clear();
                    if (value != null)
                    {
                        // One network information object per device: the SIM info shows the same.
                        _currentInfo.NetworkInfo = value.NetworkInformation;
                    }
                    // With null the old helper is unsubscribed and nothing takes its place, so
                    // every operation throws InvalidOperationException until a device is set
                    // again.
                    SetATHelper(value == null ? null : SelectATHelper(value));
                }
            }
        }

        public IATSimHelper ATCommandsHelper
        {
            get { return _atHelper; }
        }

        /// <summary>
        /// Gets or sets the selector of the AT helper plug-ins. Unset, the plug-ins of the SIM
        /// helpers group are used.
        /// </summary>
        public ISelector<CompositeDevice, IATSimHelper> Selector
        {
            get
            {
                if (_selector == null)
                {
                    // Built on first read. The selector is initialized before CurrentChanged is
                    // subscribed, so changes raised during initialization do not reach
                    // OnSelectedATHelperChanged.
                    _selector = Factory.Instance.Library.CreatePluginsSelector<CompositeDevice, IATSimHelper>(PluginsGroups.Default.SimHelpers);
                    _selector.Initialize();
                    _selector.CurrentChanged += OnSelectedATHelperChanged;
                }
                return _selector;
            }
            // A selector given here is used as it is: this class neither initializes it nor
            // subscribes to its CurrentChanged.
            set { _selector = value; }
        }

        public bool IsReady
        {
            get { return _isReady; }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
        }

        public bool IsIdle
        {
            get { return _isIdle; }
        }

        public bool SupportsManualOperators
        {
            // These support properties answer false when there is no helper or no matching part,
            // where the operations themselves would throw.
            get { return _atHelper != null && _atHelper.NetworksHelper != null && _atHelper.NetworksHelper.SupportsManualOperators; }
        }

        public bool SupportsPhonebook
        {
            get { return _atHelper != null && _atHelper.PhonebookHelper != null && _atHelper.PhonebookHelper.IsSupported; }
        }

        public bool SupportsWifiAccess
        {
            get { return _atHelper != null && _atHelper.DongleInfoHelper != null && _atHelper.DongleInfoHelper.SupportsWifiAccess; }
        }

        public bool IsOverWifiAccess
        {
            get { return _atHelper != null && _atHelper.DongleInfoHelper != null && _atHelper.DongleInfoHelper.IsOverWifiAccess; }
        }

        public bool CanSaveAuthenticationCredentials
        {
            get { return _atHelper != null && _atHelper.CanSaveAuthenticationCredentials; }
        }

        public Procedure SmsSent { get; set; }

        public Procedure SmsUnSent { get; set; }

        /// <summary>
        /// Created by the factory on first use. Its DefaultTimeout is the timeout used by the
        /// RunLockedCommandsSet overloads that take none.
        /// </summary>
        private ILockHelper LockHelper
        {
            get
            {
                if (_lockHelper == null)
                {
                    _lockHelper = Factory.Instance.Helpers.CreateLockHelper();
                }
                return _lockHelper;
            }
        }

        #endregion

        #region AT helper selection

        private IATSimHelper SelectATHelper(CompositeDevice device)
        {
            // A null result is only traced here; CheckCommandsHelpers is what turns it into
            // NotSupportedException.
            IATSimHelper helper = Selector.Select(device);
            if (helper == null)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch05, "No AT helper supports the device {0}", device);
            }
            return helper;
        }

        /// <summary>
        /// A plug-in that fits the device better (or at all), loaded after the device's helper was
        /// chosen: the device is taken again (DeviceNeedsReload) and gets that plug-in's helper.
        /// The helper's own choices are made under its lock: one under way ends first.
        /// </summary>
        private void OnSelectedATHelperChanged(object sender, ElementEventArgs<IATSimHelper> e)
        {
            // The CompositeDevice setter and CheckCommandsHelpers select while this thread holds
            // _syncRoot. A change raised on this thread during that selection returns at once,
            // because the same call goes on to set the helper it chose.
            if (Monitor.IsEntered(_syncRoot))
            {
                return;
            }
            lock (_syncRoot)
            {
                // No reload is asked for when no device is set, or when the newly current helper
                // is the one already in use.
                if (_compositeDevice != null && !ReferenceEquals(e.Element, _atHelper))
                {
                    Raise(DeviceNeedsReload);
                }
            }
        }

        private void SetATHelper(IATSimHelper helper)
        {
            // The old helper is unsubscribed first, so its events no longer reach this instance
            // once it has been replaced.
            if (_atHelper != null)
            {
                UnsubscribeATHelper(_atHelper);
            }

            _atHelper = helper;
            if (helper == null)
            {
                return;
            }

            // Device and contexts are assigned before subscribing, so no callback comes from a
            // helper that is not yet bound to the device and the SIM context.
            helper.Device = _compositeDevice;
            helper.Context = _simContext;
            if (helper.NetworksHelper != null)
            {
                helper.NetworksHelper.Context = _simContext;
            }
            SubscribeATHelper(helper);
        }

        private void SubscribeATHelper(IATSimHelper helper)
        {
            if (helper.NetworksHelper != null)
            {
                helper.NetworksHelper.RegistrationStateChanged += OnRegistrationStateChanged;
            }
            if (helper.SmsHelper != null)
            {
                helper.SmsHelper.SmsReceived += OnSmsReceived;
            }
            if (helper.DongleInfoHelper != null)
            {
                helper.DongleInfoHelper.NeedsReload += OnNeedsReload;
            }
            // The async answers are single delegate slots that are assigned, not added. PIN and
            // PUK requests both go to OnPinRequired, which only marks the SIM locked.
            IATAsyncAnswers answers = helper.AsyncAnswersHelper;
            if (answers != null)
            {
                answers.PinRequired = OnPinRequired;
                answers.PukRequired = OnPinRequired;
                answers.SmsSent = OnSmsSent;
                answers.SmsErrorAction = OnSmsUnsent;
                answers.RegistrationNotification = OnRegistrationAnswer;
            }
        }

        private void UnsubscribeATHelper(IATSimHelper helper)
        {
            if (helper.NetworksHelper != null)
            {
                helper.NetworksHelper.RegistrationStateChanged -= OnRegistrationStateChanged;
            }
            if (helper.SmsHelper != null)
            {
                helper.SmsHelper.SmsReceived -= OnSmsReceived;
            }
            if (helper.DongleInfoHelper != null)
            {
                helper.DongleInfoHelper.NeedsReload -= OnNeedsReload;
            }
        }

        /// <summary>
        /// Makes sure the device has its AT helper, selecting it again when it is missing.
        /// </summary>
        public void CheckCommandsHelpers()
        {
            // Checked before the lock is taken, because without a device there is nothing to
            // select a helper for.
            if (_compositeDevice == null)
            {
                throw new InvalidOperationException("No device is selected.");
            }
            lock (_syncRoot)
            {
                // A helper is selected only when none is set; an existing helper is kept even if
                // the selector would now choose another one.
                if (_atHelper == null)
                {
                    SetATHelper(SelectATHelper(_compositeDevice));
                }
            }
            // Still null after selection means that no plug-in supports the device.
            if (_atHelper == null)
            {
                throw new NotSupportedException("No AT helper supports the device " + _compositeDevice + ".");
            }
        }

        #endregion

        #region Port

        public ActionStatus AcquirePort(string portName)
        {
            // Throws when no device is set or no helper supports it, before any port is touched.
            CheckCommandsHelpers();
            ActionStatus status = _atHelper.AcquirePort(portName);
            if (status == ActionStatus.Success)
            {
                // Leaving idle raises no event; only the return to idle raises SimIdle.
                // OnBeforeSimReady runs only after the port was acquired.
                SetIdle(false);
                _atHelper.OnBeforeSimReady();
            }
            return status;
        }

        public void SuspendPort()
        {
            if (_atHelper != null)
            {
                _atHelper.Suspend();
            }
        }

        /// <summary>
        /// Frees the port of the device; the SIM is then neither ready nor locked, and idle.
        /// </summary>
        public void FreePort()
        {
            // Without a helper no port can be open, so the flags are left unchanged and no event
            // is raised.
            if (_atHelper == null)
            {
                return;
            }

            _atHelper.FreePort();
            _atHelper.ClearCache();
            _isReady = false;
            _isLocked = false;
            // PortClosed comes before SimIdle. Freeing twice raises PortClosed twice but SimIdle
            // once, because SetIdle raises only on an actual change.
            Raise(PortClosed);
            SetIdle(true);
        }

        private void SetIdle(bool value)
        {
            // For example, AcquirePort followed by FreePort gives one SimIdle, and a second
            // FreePort gives none.
            if (_isIdle == value)
            {
                return;
            }
            _isIdle = value;
            if (value)
            {
                Raise(SimIdle);
            }
        }

        #endregion

        #region PIN

        public PinInfo GetPinState()
        {
            return PinHelper.GetPinState();
        }

        /// <summary>
        /// Asks for the code the SIM waits for, through PasswordNeeded, until it is accepted or
        /// the request is cancelled (or answered with no code). A PIN is entered as it is; for a
        /// PUK, OldPassword carries the PUK and Password the new PIN. Each refused code raises
        /// PasswordFailed before the next request. One runs at a time: each reads the PIN state
        /// once the one before has ended.
        /// </summary>
        public EnterPinResult EnterPinIfNeeded()
        {
            lock (_pinRoot)
            {
                // The state is read inside the lock, so a second caller sees what the first one
                // left. If the first entry succeeded, the second finds Ready and asks for nothing.
                return EnterPinInTurn();
            }
        }

        private EnterPinResult EnterPinInTurn()
        {
            PinInfo info = PinHelper.GetPinState();
            // The loop continues while a code is expected. It ends when a code is accepted, when
            // the request is cancelled, or when the state becomes something other than PIN or PUK.
            while (info.State == SimLockState.Pin || info.State == SimLockState.Puk)
            {
                // The SIM is marked locked before the code is requested. SetLocked raises
                // SimLocked only on the first pass, not on every retry.
                SetLocked();
                var args = new PasswordNeededEventArgs { Info = ToEventInfo(info) };
                var handler = PasswordNeeded;
                if (handler != null)
                {
                    handler(this, args);
                }
                // An empty or null answer counts as a cancel, and no code is sent to the SIM.
                if (args.Cancel || string.IsNullOrEmpty(args.Password))
                {
                    return new EnterPinResult(false, null, info);
                }

                // The state read for this pass decides the command: PIN entry, or a PUK unlock
                // with OldPassword as the PUK and Password as the new PIN.
                bool accepted = info.State == SimLockState.Pin
                    ? PinHelper.EnterPin(args.Password)
                    : PinHelper.UnlockPin(args.OldPassword, args.Password);
                if (accepted)
                {
                    // IsPinVerified is set only here, where a code typed by the user was accepted.
                    // A SIM that is found ready without a code sets only IsPinEntred.
                    _simContext.IsPinVerified = true;
                    _simContext.IsPinEntred = true;
                    RaisePinEdited(PinAction.Unlock);
                    SetReady();
                    // The state is read again after success, so the result shows the SIM as it is
                    // now, not the state that asked for the code.
                    return new EnterPinResult(true, args.Password, PinHelper.GetPinState());
                }

                var failed = PasswordFailed;
                if (failed != null)
                {
                    failed(this, args);
                }
                // The state is read again after each refusal. The remaining attempts drop, and a
                // SIM may come back asking for its PUK, in which case the next pass asks for a
                // PUK.
                info = PinHelper.GetPinState();
            }

            // A state that is neither a code request nor Ready ends as a failure, with the SIM
            // marked locked.
            if (info.State != SimLockState.Ready)
            {
                SetLocked();
                return new EnterPinResult(false, null, info);
            }

            _simContext.IsPinEntred = true;
            SetReady();
            // No code was needed, so the password in the result is null.
            return new EnterPinResult(true, null, info);
        }

        public bool ChangePin(string oldPin, string newPin)
        {
            // Only a successful change raises PinEdited; the ready and locked flags are not
            // touched.
            bool changed = PinHelper.ChangePin(oldPin, newPin);
            if (changed)
            {
                RaisePinEdited(PinAction.Modify);
            }
            return changed;
        }

        public bool UnlockPin(string puk, string newPin)
        {
            bool unlocked = PinHelper.UnlockPin(puk, newPin);
            if (unlocked)
            {
                // An unlocked SIM is treated as ready at once, as after an accepted PUK in
                // EnterPinIfNeeded, but IsPinVerified is not set here.
                _simContext.IsPinEntred = true;
                RaisePinEdited(PinAction.Unlock);
                SetReady();
            }
            return unlocked;
        }

        public bool SetPinActivation(bool isActivated, string pin)
        {
            bool done = PinHelper.SetPinActivation(isActivated, pin);
            if (done)
            {
                // The context flag follows the device only when the device accepted the switch.
                _simContext.IsPinEnabled = isActivated;
                RaisePinEdited(isActivated ? PinAction.Activate : PinAction.Deactivate);
            }
            return done;
        }

        /// <summary>
        /// The PIN state as the password events carry it.
        /// </summary>
        private static DORLATO.DashBoard.Core.BusinessEntities.PinInfo ToEventInfo(PinInfo info)
        {
            // The two SimLockState enums are converted by numeric value, so they must keep the
            // same numbering for this cast to map each state correctly.
            return new DORLATO.DashBoard.Core.BusinessEntities.PinInfo
            {
                State = (DORLATO.DashBoard.Core.BusinessEntities.SimLockState)info.State,
                Remaining = info.Remaining,
                Total = info.Total
            };
        }

        private IATPinHelper PinHelper
        {
            get
            {
                // Throws InvalidOperationException when no device is set, and
                // NotSupportedException when there is no AT helper or no PIN part.
                CheckCommandsHelpers();
                if (_atHelper.PinHelper == null)
                {
                    throw new NotSupportedException("The device has no PIN helper.");
                }
                return _atHelper.PinHelper;
            }
        }

        private void RaisePinEdited(PinAction action)
        {
            var handler = PinEdited;
            if (handler != null)
            {
                handler(this, new ElementEventArgs<PinAction>(action));
            }
        }

        private void SetReady()
        {
            // The locked flag is cleared on every call. OnSimReady, the PIN activation read and
            // SimReady run only on the change from not ready to ready.
            _isLocked = false;
            if (_isReady)
            {
                return;
            }
            _isReady = true;
            if (_atHelper != null)
            {
                _atHelper.OnSimReady();
                // Whether the SIM asks for its PIN, as "change PIN" and the PIN switch read it.
                _simContext.IsPinEnabled = _atHelper.PinHelper.GetPinActivation();
            }
            Raise(SimReady);
        }

        private void SetLocked()
        {
            // Works like SetReady in reverse: readiness is dropped on every call, and SimLocked is
            // raised only on the change to locked.
            _isReady = false;
            if (_isLocked)
            {
                return;
            }
            _isLocked = true;
            Raise(SimLocked);
        }

        #endregion

        #region Modem set-up

        public bool VerboseErrors()
        {
            return Initialization.VerboseErrors(string.Empty);
        }

        public void NoEcho()
        {
            Initialization.NoEcho();
        }

        public void FullFunctionality()
        {
            Initialization.FullFunctionality();
        }

        public void WakeUp()
        {
            // Sends a bare AT; its answer is returned by ExecuteSimpleCommand and dropped here.
            ExecuteSimpleCommand("AT");
        }

        public bool NotifyRegistrationChanges()
        {
            // The outcome is recorded in CurrentInfo, so callers can see whether registration
            // notices are expected.
            bool activated = Networks.NotifyRegistrationChanges();
            _currentInfo.RegistrationNotificationsActivated = activated;
            return activated;
        }

        public bool InitializeMessagesStore()
        {
            return Sms.InitializeMessagesStore();
        }

        public bool NotifySmsArrival()
        {
            bool activated = Sms.NotifySmsArrival();
            _currentInfo.SmsNotificationsActivated = activated;
            return activated;
        }

        /// <summary>
        /// Reads what the device tells about itself and its SIM. The SIM is identified by its
        /// ICCID, or by its IMSI when the ICCID cannot be read; the owner operator is the country
        /// and network code that start the IMSI.
        /// </summary>
        public void ReadDeviceInfo()
        {
            // Fetching the device information part first checks the device and the helper, so the
            // ConnectionHelper access below has a helper to read from.
            IATDongleInfoHelper info = DongleInfo;
            _currentInfo.Manufacturer = info.GetManufacturer();
            _currentInfo.Model = info.GetModel();
            _currentInfo.RevisionId = info.GetRevisionId();
            _currentInfo.SerialNumber = info.GetSerialNumber();
            // Null answers become empty strings, so the owner operator and identity below never
            // see null.
            _currentInfo.Iccid = info.GetIccid() ?? string.Empty;
            _currentInfo.Imsi = info.GetImsi() ?? string.Empty;
            _currentInfo.OwnerOperator = GetOwnerOperator(_currentInfo.Imsi);
            // For example, an empty ICCID with IMSI "123456789012345" gives identity
            // "123456789012345" and owner operator "12345".
            _currentInfo.Identity = !string.IsNullOrEmpty(_currentInfo.Iccid) ? _currentInfo.Iccid : _currentInfo.Imsi;
            if (info.SupportsWifiAccess)
            {
                // Read only when the device supports Wi-Fi access; otherwise the flag keeps its
                // earlier value.
                _currentInfo.IsWifiAccessActivated = info.IsWifiAccessActivated();
            }
            if (_atHelper.ConnectionHelper != null)
            {
                _currentInfo.AccessPointName = _atHelper.ConnectionHelper.GetAccessPointName();
            }

            if (!string.IsNullOrEmpty(_currentInfo.Imsi))
            {
                // Raised only when an IMSI was read. OwnerOperator is still empty if the IMSI is
                // shorter than five characters.
                Raise(IsImsiReady);
            }
        }

        /// <summary>
        /// The mobile country code and mobile network code (five digits) that begin an IMSI.
        /// </summary>
        internal static string GetOwnerOperator(string imsi)
        {
            // Shorter input gives an empty string: "1234" gives "", while "12345" is returned
            // whole. The characters are not checked to be digits.
            if (string.IsNullOrEmpty(imsi) || imsi.Length < 5)
            {
                return string.Empty;
            }
            return imsi.Substring(0, 5);
        }

        public BatteryInfo? GetBatteryInfo()
        {
            BatteryInfo? battery = DongleInfo.GetBatteryInfo();
            // Stored on the network information shared with the device in the CompositeDevice
            // setter. The value is returned even when there is nowhere to store it.
            if (_currentInfo.NetworkInfo != null)
            {
                _currentInfo.NetworkInfo.Battery = battery;
            }
            return battery;
        }

        /// <summary>
        /// Applies the access technology chosen for the SIM when the device does not already use
        /// it; the best available one is chosen automatically.
        /// </summary>
        public void UpdateAccessTechnology()
        {
            // Only Automatic versus any other choice reaches the networks part.
            bool isAutomatic = _simContext.AccessTechnologyToUse == MobileAccessTechnologyChoice.Automatic;
            IATNetworksHelper networks = Networks;
            // The device is written to only when its preferences differ, so repeated calls with
            // the same choice send no change.
            if (!networks.HasSameAccessTechnologyPreferences(isAutomatic))
            {
                networks.ApplyAccessTechnology(isAutomatic);
            }
        }

        #endregion

        #region Networks

        public bool Register()
        {
            return Networks.Register();
        }

        /// <summary>
        /// Selects again the operator chosen by hand for the inserted SIM; without one the device
        /// registers automatically.
        /// </summary>
        public bool InitOperatorSelection()
        {
            // The manual choice applies only when a repository is set, it holds an operator and
            // the helper supports manual selection; otherwise automatic registration is used.
            NetworkOperator manualOperator = _currentRepository == null ? null : _currentRepository.ManualOperator;
            if (manualOperator != null && SupportsManualOperators)
            {
                Networks.SetManualOperator(manualOperator);
                // True is returned without a result from the device, unlike the Register path.
                return true;
            }
            return Networks.Register();
        }

        public IList<NetworkOperator> GetFlatOperators()
        {
            return Networks.GetNetworksOperators();
        }

        public IList<NetworkOperator> GetGroupedOperators()
        {
            // Reads the device's list through the networks part and merges it with GroupOperators.
            return GroupOperators(GetFlatOperators());
        }

        /// <summary>
        /// Merges the entries of one operator code (one per access technology) into one operator
        /// that lists all their technologies, in the order the codes first appear. The merged
        /// status is the strongest of the entries: current, then available, then forbidden. The
        /// name and current technology are taken from the current entry when there is one.
        /// </summary>
        internal static IList<NetworkOperator> GroupOperators(IEnumerable<NetworkOperator> operators)
        {
            var grouped = new List<NetworkOperator>();
            // byCode finds the merged entry for a code, while grouped keeps the codes in the order
            // they first appear.
            var byCode = new Dictionary<int, NetworkOperator>();
            if (operators == null)
            {
                return grouped;
            }

            foreach (NetworkOperator entry in operators)
            {
                // Null entries are skipped, and a null list gives an empty result.
                if (entry == null)
                {
                    continue;
                }

                NetworkOperator group;
                if (!byCode.TryGetValue(entry.Code, out group))
                {
                    // The first entry with a code starts the group. Its Technologies list is
                    // filled below, not copied.
                    group = new NetworkOperator { Code = entry.Code, Name = entry.Name, Status = entry.Status, CurrentTechnology = entry.CurrentTechnology };
                    byCode.Add(entry.Code, group);
                    grouped.Add(group);
                }
                else if (StatusRank(entry.Status) > StatusRank(group.Status))
                {
                    // Only a strictly stronger status replaces the group's; with equal ranks the
                    // first entry stays. For example, code 10 listed as Available with technology
                    // A and then as Current with technology B gives one operator: status Current,
                    // current technology B, technologies A then B.
                    group.Status = entry.Status;
                    // An empty name in the stronger entry keeps the name the group already holds.
                    group.Name = string.IsNullOrEmpty(entry.Name) ? group.Name : entry.Name;
                    group.CurrentTechnology = entry.CurrentTechnology;
                }

                // Both the entry's current technology and its listed technologies are merged, each
                // only once, in order of first appearance.
                AddTechnology(group, entry.CurrentTechnology);
                foreach (MobileAccessTechnology technology in entry.Technologies)
                {
                    AddTechnology(group, technology);
                }
            }
            return grouped;
        }

        private static void AddTechnology(NetworkOperator group, MobileAccessTechnology technology)
        {
            // Unknown is never listed, and duplicates are dropped.
            if (technology != MobileAccessTechnology.Unknown && !group.Technologies.Contains(technology))
            {
                group.Technologies.Add(technology);
            }
        }

        private static int StatusRank(NetworkSelectionStatus status)
        {
            switch (status)
            {
                case NetworkSelectionStatus.Current:
                    return 3;
                case NetworkSelectionStatus.Available:
                    return 2;
                case NetworkSelectionStatus.Forbidden:
                    return 1;
                default:
                    // Any other status ranks 0, so any of the three named statuses replaces it.
                    return 0;
            }
        }

        /// <summary>
        /// Selects an operator by hand, or registers automatically again when null is given. The
        /// choice is kept with the SIM.
        /// </summary>
        public void SetManualOperator(NetworkOperator networkOperator)
        {
            // With null nothing is sent to the device and only the stored choice is cleared, so
            // the next InitOperatorSelection registers automatically.
            if (networkOperator != null)
            {
                Networks.SetManualOperator(networkOperator);
            }
            if (_currentRepository != null)
            {
                _currentRepository.ManualOperator = networkOperator;
            }
        }

        public RegistrationState GetRegistrationState()
        {
            string lac;
            string cellInfo;
            // The area code and cell details are read but dropped here; FillNetworkInformation
            // keeps them.
            return Networks.GetRegistrationInfo(out lac, out cellInfo);
        }

        /// <summary>
        /// Reads the registration, network and signal of the device into the given information.
        /// The network is abroad when its country code differs from the SIM's.
        /// </summary>
        public void FillNetworkInformation(MobileNetworkInformation rasNetworkInformation)
        {
            IATNetworksHelper networks = Networks;
            string lac;
            string cellInfo;
            RegistrationState state = networks.GetRegistrationInfo(out lac, out cellInfo);
            rasNetworkInformation.RegistrationState = state;
            // A null area code or null cell details become empty strings.
            rasNetworkInformation.Lac = lac ?? string.Empty;
            rasNetworkInformation.CellInfo = cellInfo ?? string.Empty;
            rasNetworkInformation.IsRoaming = state == RegistrationState.Roaming;

            // When the information reports no registration, the signal is set to zero and the
            // other network fields keep their earlier values.
            if (!rasNetworkInformation.IsRegistred)
            {
                rasNetworkInformation.SignalQuality.Current = 0;
                return;
            }

            BrutNetworkInfo networkInfo = networks.GetNetworkInfo();
            if (networkInfo != null)
            {
                rasNetworkInformation.RegistrationMode = networkInfo.Mode;
                rasNetworkInformation.AccessTechnology = networkInfo.AccessTechno;
                // A numeric name is the operator code: three digits of country, then the network.
                int code;
                string name = networkInfo.Name;
                // For example, the name "12345" parses: country code 123, operator code 12345, and
                // the name then comes from GetNetworkName. A text name, or a name of another
                // length, is kept as it is.
                if (name != null && (name.Length == 5 || name.Length == 6) && int.TryParse(name, out code))
                {
                    rasNetworkInformation.CountryCode = int.Parse(name.Substring(0, 3));
                    rasNetworkInformation.OperatorCode = code;
                    name = null;
                }
                rasNetworkInformation.Name = name ?? networks.GetNetworkName();
            }
            else
            {
                rasNetworkInformation.Name = networks.GetNetworkName();
            }
            // The helper's signal quality is cast to int and becomes the current value.
            rasNetworkInformation.SignalQuality.Current = (int)networks.GetSignalQuality();

            int simCountry;
            // The SIM country is taken from the first three digits of the five-character owner
            // operator. For example, network country 123 with owner operator "45601" gives
            // IsAbroad true. When either country is unknown, IsAbroad is left as it was.
            if (rasNetworkInformation.CountryCode != 0 && _currentInfo.OwnerOperator.Length == 5
                && int.TryParse(_currentInfo.OwnerOperator.Substring(0, 3), out simCountry))
            {
                rasNetworkInformation.IsAbroad = simCountry != rasNetworkInformation.CountryCode;
            }
        }

        public bool SetPacketDomain()
        {
            // The APN chosen for the SIM takes precedence; when none is chosen, the APN read from
            // the device is set again.
            string apn = _simContext.AccessPointNameToUse;
            if (string.IsNullOrEmpty(apn))
            {
                apn = _currentInfo.AccessPointName;
            }
            bool done = Connection.SetPacketDomain(apn);
            if (done)
            {
                // The APN is recorded and the refresh request cleared only after success, so a
                // failed attempt leaves the refresh pending.
                _currentInfo.AccessPointName = apn;
                _simContext.RefreshApnOnNextConnection = false;
            }
            return done;
        }

        public bool DeactivateContext()
        {
            return Connection.DeactivateContext();
        }

        #endregion

        #region SMS

        public IList<string> GetSmsStorages()
        {
            return Sms.GetSmsStorages();
        }

        public SmsStorages GetSmsStoragesInfo()
        {
            return Sms.GetSmsStoragesInfo();
        }

        public SmsStorage SelectSmsStorage(string name)
        {
            return Sms.SelectSmsStorage(name);
        }

        public IList<SmsContainer> ReadAllSms()
        {
            return Sms.ReadAllSms();
        }

        public bool CanReadSingleSms()
        {
            return Sms.SupportsSingleSmsRead;
        }

        public SmsContainer ReadSms(int index)
        {
            return Sms.ReadSms(index);
        }

        public bool DeleteSms(int index)
        {
            return Sms.DeleteSms(index);
        }

        public void SendPduSms(string pdu, int pduContentLength)
        {
            Sms.SendPduSms(pdu, pduContentLength);
        }

        public void SendPlainTextSms(Sms sms)
        {
            Sms.SendPlainTextSms(sms);
        }

        public SmsNumber GetCenterNumber()
        {
            return Sms.GetCenterNumber();
        }

        #endregion

        #region Commands

        public bool CanExecute()
        {
            // True only with a helper, a held port (not idle) and a command executor. It never
            // throws, unlike ExecuteSimpleCommand.
            return _atHelper != null && !_isIdle && _atHelper.SimExecutor != null;
        }

        public string ExecuteSimpleCommand(string cmd)
        {
            return Executor.ExecuteSimpleCommand(cmd);
        }

        public void HandlePendingContent()
        {
            Executor.HandlePendingContent();
        }

        public void Call(string p)
        {
            // For example, p "123" sends "ATD123;", and p goes into the command unchanged. The
            // trailing semicolon makes it a voice call under the AT command standard.
            ExecuteSimpleCommand("ATD" + p + ";");
        }

        public TResult RunLockedCommandsSet<TResult>(Function<TResult> function)
        {
            return RunLockedCommandsSet(LockHelper.DefaultTimeout, function);
        }

        /// <summary>
        /// Runs a group of commands that no other command may interleave with. CommandExecuting
        /// and CommandExecuted surround the group; an error is reported through SimError and then
        /// thrown again.
        /// </summary>
        public TResult RunLockedCommandsSet<TResult>(TimeSpan timeout, Function<TResult> function)
        {
            // Raised before the lock is waited for, so handlers see the group as started even
            // while it is still waiting.
            Raise(CommandExecuting);
            try
            {
                return LockHelper.RunLockedFunction(null, timeout, function);
            }
            catch (Exception e)
            {
                // SimError handlers run first, and then the same exception is rethrown with its
                // original stack.
                var handler = SimError;
                if (handler != null)
                {
                    handler(this, new ElementEventArgs<Exception>(e));
                }
                throw;
            }
            finally
            {
                // Runs after success, failure and rethrow alike, so every CommandExecuting has a
                // matching CommandExecuted.
                Raise(CommandExecuted);
            }
        }

        public void RunLockedCommandsSet(Procedure procedure)
        {
            RunLockedCommandsSet(LockHelper.DefaultTimeout, procedure);
        }

        public void RunLockedCommandsSet(TimeSpan timeout, Procedure procedure)
        {
            // The procedure is wrapped as a function whose true result is dropped, so both
            // overloads share the same event and error handling.
            RunLockedCommandsSet<bool>(timeout, delegate
            {
                procedure();
                return true;
            });
        }

        #endregion

        #region Phonebook

        public void SelectMemory(PhonebookMemory memory)
        {
            // The phonebook operations throw NotSupportedException when the device has no
            // phonebook part; SupportsPhonebook can be checked first.
            Phonebook.SelectMemory(memory);
        }

        public void InitializePhonebookEncodings(bool allowUcs2)
        {
            Phonebook.InitializeEncodings(allowUcs2);
        }

        public void SelectContactsNextEncoding()
        {
            Phonebook.SelectNextEncoding();
        }

        public IEnumerable<PhoneContact> GetContacts(PhonebookMemory memory)
        {
            return Phonebook.GetContacts(memory);
        }

        public void Update(PhoneContact contact, PhonebookMemory memory)
        {
            Phonebook.UpdateContact(contact, memory);
        }

        public void Remove(PhoneContact contact)
        {
            Phonebook.RemoveContact(contact);
        }

        public string GetPrincipalMemoryName()
        {
            return Phonebook.GetPrincipalMemoryName();
        }

        #endregion

        #region Wi-Fi access

        public bool IsWifiAccessActivated()
        {
            // Without support the device is not asked, and false is returned.
            return SupportsWifiAccess && DongleInfo.IsWifiAccessActivated();
        }

        public bool SetWifiAccessActivation(bool enabled)
        {
            if (!SupportsWifiAccess)
            {
                return false;
            }
            // CurrentInfo is updated only when the switch succeeds.
            bool done = DongleInfo.SetWifiAccessActivation(enabled);
            if (done)
            {
                _currentInfo.IsWifiAccessActivated = enabled;
            }
            return done;
        }

        #endregion

        #region Helpers of the AT helper

        private IATInitializationHelper Initialization
        {
            // Each of these properties returns the part or throws through Part.
            get { return Part(_atHelper == null ? null : _atHelper.InitializationHelper, "initialization"); }
        }

        private IATNetworksHelper Networks
        {
            get { return Part(_atHelper == null ? null : _atHelper.NetworksHelper, "networks"); }
        }

        private IATSmsHelper Sms
        {
            get { return Part(_atHelper == null ? null : _atHelper.SmsHelper, "SMS"); }
        }

        private IATPhonebookHelper Phonebook
        {
            get { return Part(_atHelper == null ? null : _atHelper.PhonebookHelper, "phonebook"); }
        }

        private IATDongleInfoHelper DongleInfo
        {
            get { return Part(_atHelper == null ? null : _atHelper.DongleInfoHelper, "device information"); }
        }

        private IATConnectionHelper Connection
        {
            get { return Part(_atHelper == null ? null : _atHelper.ConnectionHelper, "connection"); }
        }

        private ISimCommandsExecutor Executor
        {
            get { return Part(_atHelper == null ? null : _atHelper.SimExecutor, "commands"); }
        }

        private T Part<T>(T part, string name) where T : class
        {
            // Checks the device and the helper first, which may select a helper when none is set.
            CheckCommandsHelpers();
            if (part == null)
            {
                // A missing part gives NotSupportedException naming it, for example "The device
                // has no SMS helper."
                throw new NotSupportedException("The device has no " + name + " helper.");
            }
            return part;
        }

        #endregion

        #region AT helper callbacks

        private void OnRegistrationStateChanged(object sender, EventArgs e)
        {
            // The helper's event and its async answer both lead to the same
            // RegistrationNotification; the answer line itself is not read.
            Raise(RegistrationNotification);
        }

        private void OnRegistrationAnswer(string line)
        {
            Raise(RegistrationNotification);
        }

        private void OnSmsReceived(object sender, ElementEventArgs<SmsContainerPosition> e)
        {
            var handler = SmsArrived;
            if (handler != null)
            {
                // The helper's arguments object is passed on unchanged.
                handler(this, e);
            }
        }

        private void OnNeedsReload(object sender, EventArgs e)
        {
            Raise(DeviceNeedsReload);
        }

        private void OnPinRequired(string line)
        {
            // An unsolicited PIN or PUK request marks the PIN as not entered and the SIM as
            // locked, until a code is accepted through EnterPinIfNeeded or UnlockPin.
            _simContext.IsPinEntred = false;
            SetLocked();
        }

        private void OnSmsSent(string line)
        {
            // The property is copied to a local before the null check, so the check and the call
            // use the same delegate.
            Procedure sent = SmsSent;
            if (sent != null)
            {
                sent();
            }
        }

        private void OnSmsUnsent(string line)
        {
            Procedure unsent = SmsUnSent;
            if (unsent != null)
            {
                unsent();
            }
        }

        private void Raise(EventHandler handler)
        {
            // Handlers get EventArgs.Empty; nothing is raised when there are no subscribers.
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // Flagged first, so a second Dispose does nothing.
            _disposed = true;
            // Setting null goes through the setter: the port is freed, the info cleared and the
            // old helper unsubscribed under _syncRoot.
            CompositeDevice = null;
        }
    }
}
