using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;
using PinAction = DORLATO.DashBoard.Core.BusinessEntities.PinAction;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Brings up the SIM of the current device and the services that live on it. Setting a
    /// device opens its AT port, asks for the PIN when needed, then prepares the modem and starts
    /// the SIM repositories, network information, SMS, phone number and contacts services. The
    /// service also lets other components (EAP-SIM authentication) run SIM commands.
    /// </summary>
    internal sealed class SimService : ISimService, ICommandsProxy
    {
        // The device set (the count below) whose set-up runs on this thread; 0 for none.
        [ThreadStatic]
        private static int s_setUpGeneration;

        private readonly object _syncRoot = new object();
        private readonly object _promptRoot = new object();
        private ISimHelper _simHelper;
        private CompositeDevice _dongle;
        private IOverflowHandler _errorsHandler;
        private bool _isInitialized;
        private bool _isInitializing;
        private int _generation;
        private int _deviceGeneration;
        // The latest device set whose set-up has asked for the PIN or ended.
        private int _askedGeneration;
        private PasswordNeededEventArgs _overtakenAnswer;
        private bool _disposed;

        #region Events

        public event EventHandler<ElementEventArgs<PinAction>> PinEdited;
        public event EventHandler<PasswordNeededEventArgs> PasswordNeeded;
        public event EventHandler<PasswordNeededEventArgs> PasswordFailed;
        public event EventHandler InitializingATDevice;
        public event EventHandler SimReady;
        public event EventHandler SimLocked;
        public event EventHandler PortClosed;
        public event EventHandler SimErrorsOverflow;
        public event EventHandler DeviceNeedsReload;
        public event EventHandler<ElementEventArgs<AccessPointConfiguration>> ApnProposed;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the SIM helper; its events are relayed by this service.
        /// </summary>
        public ISimHelper SimHelper
        {
            get { return _simHelper; }
            set
            {
                if (ReferenceEquals(_simHelper, value))
                {
                    return;
                }
                if (_simHelper != null)
                {
                    UnsubscribeSimHelper(_simHelper);
                }
                _simHelper = value;
                if (value != null)
                {
                    SubscribeSimHelper(value);
                }
            }
        }

        /// <summary>
        /// Gets a value telling whether the SIM is unlocked and its services are started.
        /// </summary>
        public bool IsSimReady
        {
            get { return _isInitialized && _simHelper != null && _simHelper.IsReady; }
        }

        public CompositeDevice Dongle
        {
            get { return _dongle; }
        }

        public ISmsStoreService SmsStoreService { get; set; }

        public IMsisdnService MsisdnService { get; set; }

        public IMobileNetworkInfoService MobileNetworkInfoService { get; set; }

        public ISimRepositoriesService SimRepositoriesService { get; set; }

        public IPhoneContactsService PhoneContactsService { get; set; }

        public ITaskManager TaskManager { get; set; }

        /// <summary>
        /// Gets the handler that counts SIM errors; too many in a row raise SimErrorsOverflow.
        /// </summary>
        private IOverflowHandler ErrorsHandler
        {
            get
            {
                if (_errorsHandler == null)
                {
                    _errorsHandler = Factory.Instance.Helpers.CreateOverflowHandler();
                    _errorsHandler.SignalsOverflow += OnErrorsOverflow;
                    _errorsHandler.Initialize();
                }
                return _errorsHandler;
            }
        }

        #endregion

        public void Initialize()
        {
            if (MsisdnService != null)
            {
                MsisdnService.Initialize();
            }
            if (MobileNetworkInfoService != null)
            {
                MobileNetworkInfoService.Initialize();
            }
            if (SmsStoreService != null)
            {
                SmsStoreService.Initialize();
                // Each message that enters the store shows the contact of its sender.
                SmsStoreService.AddingSmsToSet += OnAddingSmsToSet;
            }
        }

        private void OnAddingSmsToSet(object sender, ElementEventArgs<Sms> e)
        {
            if (PhoneContactsService != null)
            {
                PhoneContactsService.LinkSms(e.Element);
            }
        }

        /// <summary>
        /// Listens to the configuration updates: an access point name they suggest for the SIM is
        /// proposed through ApnProposed, and used from the next connection when a handler accepts
        /// it (Handled).
        /// </summary>
        public void AddUpdater(IUpdaterService<ConfigurationUpdateInfo> updater)
        {
            updater.UpdateSucceeded += OnConfigurationUpdated;
        }

        private void OnConfigurationUpdated(object sender, DORLATO.Dashboard.Core.EventArguments.UpdateEventArgs<ConfigurationUpdateInfo> e)
        {
            if (e.Info == null)
            {
                return;
            }
            ProposeApn(e.Info.AccessPoint);
        }

        /// <summary>
        /// Proposes the access point of a reliable configuration when it differs from the one the
        /// SIM uses. Returns whether it was accepted.
        /// </summary>
        internal bool ProposeApn(AccessPointConfiguration accessPoint)
        {
            if (accessPoint == null || !accessPoint.Reliable || string.IsNullOrEmpty(accessPoint.SuggestedApn) || _simHelper == null)
            {
                return false;
            }
            if (string.Equals(accessPoint.SuggestedApn, _simHelper.CurrentInfo.AccessPointName, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var args = new ElementEventArgs<AccessPointConfiguration>(accessPoint);
            var handler = ApnProposed;
            if (handler != null)
            {
                handler(this, args);
            }
            if (!args.Handled)
            {
                return false;
            }

            _simHelper.SimContext.AccessPointNameToUse = accessPoint.SuggestedApn;
            _simHelper.SimContext.RefreshApnOnNextConnection = true;
            return true;
        }

        #region Device

        /// <summary>
        /// Sets the device whose SIM is used. The services of the previous SIM are stopped and its
        /// port freed; the new device is brought up in the background.
        /// </summary>
        public void SetDongle(CompositeDevice value, bool forceChange)
        {
            int generation;
            lock (_syncRoot)
            {
                if (!forceChange && Equals(value, _dongle))
                {
                    return;
                }

                StopSimServices();
                _simHelper.CompositeDevice = null;
                if (!Equals(value, _dongle))
                {
                    // An answer kept for the previous device does not go to this one.
                    _overtakenAnswer = null;
                    _deviceGeneration = _generation + 1;
                }
                _dongle = value;
                _isInitialized = false;
                // A set-up of the device taken before that still runs is stale from now on.
                _generation++;
                _isInitializing = false;
                if (value == null)
                {
                    return;
                }

                _simHelper.CompositeDevice = value;
                generation = _generation;
            }

            if (TaskManager != null)
            {
                TaskManager.ExecuteBackground(() => InitializeDevice(generation));
            }
            else
            {
                InitializeDevice(generation);
            }
        }

        /// <summary>
        /// Opens the AT port of the device and unlocks its SIM; the rest of the set-up follows
        /// once the SIM is ready, now or when the PIN is given later. A set-up that SetDongle
        /// overtook leaves the port and the SIM to the newer one.
        /// </summary>
        private void InitializeDevice(int generation)
        {
            CompositeDevice device = _dongle;
            if (device == null || generation != _generation)
            {
                return;
            }

            // A router plugged in as a network card has no port: its AT helper reaches it through
            // the card's adapter.
            string port = device.SelectedPort == null ? null : device.SelectedPort.RegValue;
            Raise(InitializingATDevice);
            s_setUpGeneration = generation;
            try
            {
                ActionStatus status = _simHelper.AcquirePort(port);
                if (status != ActionStatus.Success)
                {
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch05, "Port {0} of {1} not acquired: {2}", port, device, status);
                    return;
                }

                TryStep(() => _simHelper.RunLockedCommandsSet(delegate
                {
                    _simHelper.NoEcho();
                    _simHelper.VerboseErrors();
                }));
                if (generation != _generation)
                {
                    return;
                }

                EnterPinResult result = _simHelper.EnterPinIfNeeded();
                if (result.IsEntred)
                {
                    CompleteInitialization(generation);
                }
            }
            catch (Exception e)
            {
                OnSimError(e);
            }
            finally
            {
                s_setUpGeneration = 0;
                _askedGeneration = Math.Max(_askedGeneration, generation);
            }
        }

        /// <summary>
        /// Prepares the modem of an unlocked SIM and starts the services of the SIM. Steps that
        /// the device does not support are skipped. A set-up overtaken by SetDongle (a device
        /// taken again) starts no more of them and ends without a mark; one that it overtook
        /// before it began does nothing.
        /// </summary>
        private void CompleteInitialization(int generation)
        {
            lock (_syncRoot)
            {
                if (generation != _generation || _isInitialized || _isInitializing || _dongle == null)
                {
                    return;
                }
                _isInitializing = true;
            }

            try
            {
                TryStep(() => _simHelper.FullFunctionality());
                TryStep(() => _simHelper.ReadDeviceInfo());

                // The repository of the SIM holds its manual operator and its messages.
                if (!StartService(SimRepositoriesService, generation))
                {
                    return;
                }

                TryStep(() => _simHelper.UpdateAccessTechnology());
                TryStep(() => _simHelper.InitOperatorSelection());
                TryStep(() => _simHelper.NotifyRegistrationChanges());
                TryStep(() => _simHelper.InitializeMessagesStore());
                TryStep(() => _simHelper.NotifySmsArrival());

                if (MobileNetworkInfoService != null)
                {
                    MobileNetworkInfoService.Dongle = _dongle;
                }
                if (!StartService(MobileNetworkInfoService, generation)
                    || !StartService(SmsStoreService, generation)
                    || !StartService(MsisdnService, generation))
                {
                    return;
                }
                if (PhoneContactsService != null)
                {
                    PhoneContactsService.Store = SimRepositoriesService == null || SimRepositoriesService.Current == null
                        ? null
                        : SimRepositoriesService.Current.SmsStore;
                }
                if (!StartService(PhoneContactsService, generation))
                {
                    return;
                }

                _isInitialized |= generation == _generation;
            }
            finally
            {
                // A stale set-up leaves the marks to the one that overtook it.
                _isInitializing &= generation != _generation;
            }

            if (generation == _generation)
            {
                Raise(SimReady);
            }
        }

        /// <summary>
        /// Starts a service of the SIM for the set-up of the given device set. Returns false, and
        /// starts nothing, once SetDongle overtook that set-up: the newer one starts it.
        /// </summary>
        private bool StartService(IService service, int generation)
        {
            lock (_syncRoot)
            {
                if (generation != _generation)
                {
                    return false;
                }
            }
            if (service != null)
            {
                TryStep(service.Start);
            }
            return true;
        }

        private void TryStep(Procedure step)
        {
            try
            {
                step();
            }
            catch (NotSupportedException e)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch05, "SIM step skipped: {0}", e.Message);
            }
            catch (Exception e)
            {
                OnSimError(e);
            }
        }

        private void StopSimServices()
        {
            _isInitialized = false;
            foreach (IService service in SimServices())
            {
                service.Stop();
            }
        }

        private IEnumerable<IService> SimServices()
        {
            var services = new List<IService>();
            if (PhoneContactsService != null) services.Add(PhoneContactsService);
            if (MsisdnService != null) services.Add(MsisdnService);
            if (SmsStoreService != null) services.Add(SmsStoreService);
            if (MobileNetworkInfoService != null) services.Add(MobileNetworkInfoService);
            if (SimRepositoriesService != null) services.Add(SimRepositoriesService);
            return services;
        }

        #endregion

        #region Connection

        /// <summary>
        /// Defines the packet data context (access point) before a connection. A device that has
        /// no such command needs no context.
        /// </summary>
        public bool Connect()
        {
            if (!IsSimReady)
            {
                return false;
            }
            try
            {
                return _simHelper.RunLockedCommandsSet(() => _simHelper.SetPacketDomain());
            }
            catch (NotSupportedException)
            {
                return true;
            }
        }

        public bool Disconnect()
        {
            if (!IsSimReady)
            {
                return false;
            }
            try
            {
                return _simHelper.RunLockedCommandsSet(() => _simHelper.DeactivateContext());
            }
            catch (NotSupportedException)
            {
                return true;
            }
        }

        public IList<NetworkOperator> GetOperators()
        {
            return _simHelper.RunLockedCommandsSet(() => _simHelper.GetGroupedOperators());
        }

        #endregion

        #region Life cycle

        public void Suspend()
        {
            _isInitialized = false;
            foreach (IService service in SimServices())
            {
                service.Suspend();
            }
            if (_simHelper != null)
            {
                _simHelper.SuspendPort();
            }
        }

        public void Stop()
        {
            lock (_syncRoot)
            {
                StopSimServices();
                if (_simHelper != null)
                {
                    _simHelper.CompositeDevice = null;
                }
                _dongle = null;
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            Stop();
            SimHelper = null;
        }

        #endregion

        #region ICommandsProxy

        public bool CanExecute()
        {
            return IsSimReady && _simHelper.CanExecute();
        }

        public TResult RunLockedCommandsSet<TResult>(Function<TResult> function)
        {
            return _simHelper.RunLockedCommandsSet(function);
        }

        public string Execute(string command)
        {
            return _simHelper.ExecuteSimpleCommand(command);
        }

        #endregion

        #region SIM helper events

        private void SubscribeSimHelper(ISimHelper helper)
        {
            helper.PasswordNeeded += OnPasswordNeeded;
            helper.PasswordFailed += OnPasswordFailed;
            helper.PinEdited += OnPinEdited;
            helper.SimReady += OnHelperSimReady;
            helper.SimLocked += OnHelperSimLocked;
            helper.PortClosed += OnHelperPortClosed;
            helper.DeviceNeedsReload += OnHelperDeviceNeedsReload;
            helper.SimError += OnHelperSimError;
        }

        private void UnsubscribeSimHelper(ISimHelper helper)
        {
            helper.PasswordNeeded -= OnPasswordNeeded;
            helper.PasswordFailed -= OnPasswordFailed;
            helper.PinEdited -= OnPinEdited;
            helper.SimReady -= OnHelperSimReady;
            helper.SimLocked -= OnHelperSimLocked;
            helper.PortClosed -= OnHelperPortClosed;
            helper.DeviceNeedsReload -= OnHelperDeviceNeedsReload;
            helper.SimError -= OnHelperSimError;
        }

        /// <summary>
        /// One request at a time: the set-up of a device taken again waits for the one open. A
        /// set-up that SetDongle overtook asks nothing more, and the answer given to its request
        /// once overtaken goes to the set-up that took the same device again. A request of no
        /// set-up (the window's, asked again) counts as one of the set-up that asked last: it asks
        /// nothing while a newer set-up has still to ask.
        /// </summary>
        private void OnPasswordNeeded(object sender, PasswordNeededEventArgs e)
        {
            lock (_promptRoot)
            {
                int generation = s_setUpGeneration != 0 ? s_setUpGeneration : _askedGeneration;
                if (generation != _generation)
                {
                    e.Cancel = true;
                    return;
                }
                _askedGeneration = generation;
                if (generation != 0 && _overtakenAnswer != null)
                {
                    e.Cancel = _overtakenAnswer.Cancel;
                    e.OldPassword = _overtakenAnswer.OldPassword;
                    e.Password = _overtakenAnswer.Password;
                    _overtakenAnswer = null;
                    return;
                }

                var handler = PasswordNeeded;
                if (handler != null)
                {
                    handler(this, e);
                }
                else
                {
                    e.Cancel = true;
                }
                if (generation != 0 && generation != _generation)
                {
                    _overtakenAnswer = generation < _deviceGeneration ? null
                        : new PasswordNeededEventArgs { Cancel = e.Cancel, OldPassword = e.OldPassword, Password = e.Password };
                    e.Cancel = true;
                }
            }
        }

        private void OnPasswordFailed(object sender, PasswordNeededEventArgs e)
        {
            var handler = PasswordFailed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnPinEdited(object sender, ElementEventArgs<PinAction> e)
        {
            var handler = PinEdited;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// A SIM unlocked later (a PIN given from the settings) completes the set-up of the
        /// current device; unlocked by a set-up, that set-up's own.
        /// </summary>
        private void OnHelperSimReady(object sender, EventArgs e)
        {
            if (_isInitialized || _isInitializing || _dongle == null)
            {
                return;
            }
            int generation = s_setUpGeneration != 0 ? s_setUpGeneration : _generation;
            if (TaskManager != null)
            {
                TaskManager.ExecuteBackground(() => CompleteInitialization(generation));
            }
        }

        private void OnHelperSimLocked(object sender, EventArgs e)
        {
            Raise(SimLocked);
        }

        private void OnHelperPortClosed(object sender, EventArgs e)
        {
            Raise(PortClosed);
        }

        private void OnHelperDeviceNeedsReload(object sender, EventArgs e)
        {
            Raise(DeviceNeedsReload);
        }

        private void OnHelperSimError(object sender, ElementEventArgs<Exception> e)
        {
            ErrorsHandler.Signal();
        }

        private void OnSimError(Exception e)
        {
            TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch05, e);
            ErrorsHandler.Signal();
        }

        private void OnErrorsOverflow(object sender, EventArgs e)
        {
            Raise(SimErrorsOverflow);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
