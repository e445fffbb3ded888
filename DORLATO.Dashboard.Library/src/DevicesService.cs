using System;
using System.Collections.Generic;
using System.Text;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Installation;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Settings.Const;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    internal sealed class DevicesService : BaseService, IDevicesService
    {
        private CompositeDevice _simulatedDevice;
        private bool _isDetecting;
        private PlatformResolver _driversHelper;
        private InstallationController _installationHelper;
        private DeviceInfoTree _compositeDevicesBuilder;
        private IAdaptersHelper _adaptersHelper;
        private IDevicesHelper _devicesHelper;
        private IAdminDevicesHelper _adminDevicesHelper;
        private IThreadSafeList<CompositeDevice> _devices;
        private IWifiService _wifiService;
        private DeviceListCache _deviceListCache;
        private IQueueHandlerHelper<int> _queueHandlerHelper;

        public DevicesService()
        {
            // --------------------------------------------------------------
            // Initialize all internal sub-components
            // --------------------------------------------------------------

            // Creates the devices list helper
            SetDevicesHelper(Factory.Instance.Helpers.CreateDeviceHelper());

            // Creates the another devices list helper that will be used for scans of all plug and play devices
            SetAdminDevicesHelper(Factory.Instance.AdminHelpers.CreateAdminDevicesHelper());

            // Creates the list of devices that will be used to refresh the UI
            SetDevices(Factory.Instance.Lists.CreateThreadSafeList<CompositeDevice>(true, false));

            // Creates the devices builder
            SetCompositeDevicesBuilder(new DeviceInfoTree());

            // Creates the devices list cache
            SetDeviceListCache(new DeviceListCache());

            // The queue runs EventHappened for each code posted by DevicesEventsCallBack; with
            // SwallowErrors set, a failing refresh is not rethrown to the code that posted it.
            SetQueueHandlerHelper(Factory.Instance.Helpers.CreateAsynchronousHelper<int>());
            GetQueueHandlerHelper().SwallowErrors = true;
            GetQueueHandlerHelper().Action = EventHappened;

            var platformResolver = new PlatformResolver();
            platformResolver.SetDevicesHelper(GetDevicesHelper());
            SetDriversHelper(platformResolver);

            var installationController = new InstallationController();
            installationController.SetDevicesHelper(GetDevicesHelper());
            SetInstallationHelper(installationController);

            // Initialize service properties
            AvoidQuickRefreshWaitTime = DevicesSettings.Default.AvoidQuickRefreshLong;
        }

        public override string FriendlyName
        {
            get { return StringResolver.GetString(-940370034); }
        }

        public PlatformResolver GetDriversHelper()
        {
            return _driversHelper;
        }

        public void SetDriversHelper(PlatformResolver value)
        {
            _driversHelper = value;
        }

        public InstallationController GetInstallationHelper()
        {
            return _installationHelper;
        }

        public void SetInstallationHelper(InstallationController value)
        {
            _installationHelper = value;
        }

        /// <summary>
        /// Gets the devices builder
        /// </summary>
        public DeviceInfoTree GetCompositeDevicesBuilder()
        {
            return _compositeDevicesBuilder;
        }

        public void SetCompositeDevicesBuilder(DeviceInfoTree value)
        {
            _compositeDevicesBuilder = value;
        }

        /// <summary>
        /// Gets or sets the directory where drivers are located on the machine
        /// </summary>
        public string DriversPath
        {
            get { return GetDriversHelper().GetInstallPath(); }
            set { GetDriversHelper().SetInstallPath(value); }
        }

        /// <summary>
        /// Gets the helper that allows detecting physical network adapters
        /// </summary>
        public IAdaptersHelper GetAdaptersHelper()
        {
            return _adaptersHelper;
        }

        public void SetAdaptersHelper(IAdaptersHelper value)
        {
            _adaptersHelper = value;
        }

        /// <summary>
        /// Gets the helper that allows detecting the plug and play devices
        /// </summary>
        private IDevicesHelper GetDevicesHelper()
        {
            return _devicesHelper;
        }

        private void SetDevicesHelper(IDevicesHelper value)
        {
            _devicesHelper = value;
        }

        private IAdminDevicesHelper GetAdminDevicesHelper()
        {
            return _adminDevicesHelper;
        }

        private void SetAdminDevicesHelper(IAdminDevicesHelper value)
        {
            _adminDevicesHelper = value;
        }

        public IThreadSafeList<CompositeDevice> Devices
        {
            get { return _devices; }
        }

        private void SetDevices(IThreadSafeList<CompositeDevice> value)
        {
            _devices = value;
        }

        public IProcessLauncherHelper GetProcessLauncherHelper()
        {
            return GetInstallationHelper().GetProcessLauncherHelper();
        }

        public void SetProcessLauncherHelper(IProcessLauncherHelper value)
        {
            GetInstallationHelper().SetProcessLauncherHelper(value);
        }

        public IProcessHelper GetProcessHelper()
        {
            return GetInstallationHelper().GetProcessHelper();
        }

        public void SetProcessHelper(IProcessHelper value)
        {
            GetInstallationHelper().SetProcessHelper(value);
        }

        public INotificationHandler NotificationHandler
        {
            get { return GetInstallationHelper().GetNotificationHandler(); }
            set { GetInstallationHelper().SetNotificationHandler(value); }
        }

        public CompositeDevice SimulatedDevice
        {
            get { return _simulatedDevice; }
            set { SetSimuledDevice(value); }
        }

        public bool IsDetecting
        {
            get { return _isDetecting; }
        }

        public void SetIsDetecting(bool value)
        {
            SetProperty(
                "IsDetecting",
                ref _isDetecting,
                value,
                NotifyIsDetectingChanged);
        }

        /// <summary>
        /// Gets the wifi service
        /// </summary>
        public IWifiService GetWifiService()
        {
            return _wifiService;
        }

        public void SetWifiService(IWifiService value)
        {
            _wifiService = value;
        }

        protected DeviceListCache GetDeviceListCache()
        {
            return _deviceListCache;
        }

        private void SetDeviceListCache(DeviceListCache value)
        {
            _deviceListCache = value;
        }

        /// <summary>
        /// Gets the asynchronous helper that processes received device notification events
        /// </summary>
        protected IQueueHandlerHelper<int> GetQueueHandlerHelper()
        {
            return _queueHandlerHelper;
        }

        private void SetQueueHandlerHelper(IQueueHandlerHelper<int> value)
        {
            _queueHandlerHelper = value;
        }

        /// <summary>
        /// Triggered when a Plug&Play device has been detected
        /// </summary>
        public event EventHandler DeviceNotification;

        /// <summary>
        /// Triggered when the devices list has been refreshed
        /// </summary>
        public event EventHandler DevicesListRefreshed;

        public event EventHandler<ElementsChangedEventArgs<CompositeDevice>> DevicesListUpdated;

        ITaskManager IDevicesService.TaskManager
        {
            get { return TaskManager; }
            set { TaskManager = value; }
        }

        /// <summary>
        /// Must run after SetWifiService; it throws if no Wi-Fi service is set.
        /// </summary>
        public void Initialize()
        {
            // Registers to wifi event notifications
            GetWifiService().NewNetworksAvailable += OnWifiChanged;
            GetWifiService().DeadNetworks += OnWifiChanged;
            GetWifiService().WifiConfigurationRefreshed += HandleWifiConfigurationRefreshed;
        }

        /// <summary>
        /// Triggered when the service has been successfully started
        /// </summary>
        protected override void OnStarted()
        {
            // The devices that the Dashboard manages, as the settings name them
            foreach (var pattern in DevicesSettings.Default.CorpInstancePatterns)
            {
                if (!CompositeDevice.CorpInstancePatterns.Contains(pattern))
                {
                    CompositeDevice.CorpInstancePatterns.Add(pattern);
                }
            }

            // Triggers new device scan, for other plug and play devices scan, 
            // without taking into acocount DORLATO devices
            GetAdminDevicesHelper().RescanPlugAndPlayDevices();

            // Actually starts the service
            base.OnStarted();
        }

        /// <summary>
        /// Triggered when the service has been successfully stopped
        /// </summary>
        protected override void OnStopped()
        {
            // Call base implementation
            base.OnStopped();

            // Create a new empty list, in order to update list and trigger changes to UI
            UpdateDevices(Devices, new CompositeDevice[] { });
        }

        /// <summary>
        /// A simulated device whose first modem has no friendly name or whose selected port has no
        /// registry value is stored as null, so SyncDevices goes back to real detection. Callers
        /// must not pass a device whose FirstModem or SelectedPort is null, because those are read
        /// without checks.
        /// </summary>
        private void SetSimuledDevice(CompositeDevice value)
        {
            // Is it a valid simulated device ?
            if (value != null)
            {
                // Does this device look like a normal one, or an empty one ?
                if (IsEmpty(value.FirstModem.FriendlyName) ||
                    IsEmpty(value.SelectedPort.RegValue))
                {
                    value = null;
                }
            }

            _simulatedDevice = value;

            // Setting or clearing the simulated device always triggers a short-wait refresh,
            // through the same path as a real arrival.
            NotifyDeviceArrival(0);
        }

        /// <summary>
        /// Null, empty and whitespace-only text all count as empty; for example, "  " is empty.
        /// </summary>
        private static bool IsEmpty(string text)
        {
            return (text == null || text.Trim().Length == 0);
        }

        private void NotifyIsDetectingChanged(bool value)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, "NotifyIsDetectingChanged(IsDetecting={0})", value);
        }

        /// <summary>
        /// A manual refresh also raises DeviceNotification and uses the short wait time.
        /// </summary>
        public override void Refresh()
        {
            // Reset optimized refresh wait time
            NotifyDevicesListUpdated(true);
        }

        #region Processing of notifications

        /// <summary>
        /// Receives window messages for the dashboard; only message 537 is acted on, and every
        /// message returns zero so normal processing continues.
        /// </summary>
        public IntPtr DevicesEventsCallBack(IntPtr source, int code, IntPtr parameter, IntPtr hwnd, ref bool handled)
        {
            // Is it an indication that one or more devices have been installed or removed ?
            // --> device change notification
            if (code == 537)
            {
                // Post a new event notification in order to avoid blocking the Windows message queue
                // Note: Even if code is : 
                // - DBT_DEVICEARRIVAL (0x8000) -> A device or piece of media has been inserted and is now available. 
                // - DBT_DEVICEREMOVECOMPLETE (0x8004) -> A device or piece of media has been removed.
                var i = parameter.ToInt32();
                // The event code is queued and handled later on the queue helper's own thread by
                // EventHappened, so this callback returns at once instead of scanning devices
                // inside the message loop.
                GetQueueHandlerHelper().Enqueue(i);
            }

            // Return 0 -> simply continue normal event loop processing
            return IntPtr.Zero;
        }

        /// <summary>
        /// Arrival (0x8000) and removal (0x8004) get the short refresh wait; any other code still
        /// asks for a refresh, but with the long wait.
        /// </summary>
        private void EventHappened(int code)
        {
            switch (code)
            {
                case 0x8000: // arrival
                    NotifyDeviceArrival(code);
                    break;
                case 0x8004: // removal
                    NotifyDeviceRemoval(code);
                    break;
                default: // ask for refresh
                    NotifyNeedsRefresh(code);
                    break;
            }
        }

        public bool IsInstalling(ICompositeDeviceIdentifier device)
        {
            return GetInstallationHelper().ContainsIdentifier(device);
        }

        public bool IsAlreadyInstalled(ICompositeDeviceIdentifier device, InstallationPlatform platform)
        {
            return GetInstallationHelper().ContainsIdentifierForPlatform(device, platform);
        }

        public InstallationPlatform GetScript(CompositeDevice device)
        {
            return GetDriversHelper().ResolvePlatform(device);
        }

        public IEnumerable<InstallationAction> Install(CompositeDevice device, bool malfunctionFix)
        {
            var platform = GetScript(device);
            return Install(device, platform, malfunctionFix);
        }

        public IEnumerable<InstallationAction> Install(CompositeDevice device, InstallationPlatform platform, bool malfunctionFix)
        {
            return GetInstallationHelper().CreateInstallActions(device, platform, malfunctionFix);
        }

        private void NotifyDeviceArrival(int code)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, "received device arrival notification.");
            NotifyDevicesListUpdated(true);
        }

        private void NotifyDeviceRemoval(int code)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, "received device removal notification.");
            NotifyDevicesListUpdated(true);
        }

        private void NotifyNeedsRefresh(int code)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, "received unknown device notification code={0}.", code);
            NotifyDevicesListUpdated(false);
        }
        
        /// <summary>
        /// Raises DeviceNotification before the wait time is changed and the base refresh is
        /// requested, so listeners hear of the change before the refresh is queued.
        /// </summary>
        private void NotifyDevicesListUpdated(bool shortTimeout)
        {
            // Chain event, to ensure that refresh by UI is not too optimized, 
            // and happens only AFTER planned work time has been properly detected
            if (DeviceNotification != null)
            {
                DeviceNotification(this, EventArgs.Empty);
            }

            // Reduce refresh wait queue
            AvoidQuickRefreshWaitTime = (shortTimeout ? DevicesSettings.Default.AvoidQuickRefreshSmall :
                DevicesSettings.Default.AvoidQuickRefreshLong);

            // Ask underlying service loop to refresh data
            base.Refresh();
        }

        #endregion

        /// <summary>
        /// IsDetecting is set only after the base start and cleared before the base end, so it
        /// stays inside the job's bounds.
        /// </summary>
        protected override void OnJobStart()
        {
            base.OnJobStart();
            SetIsDetecting(true);
        }

        protected override void OnJobEnd()
        {
            SetIsDetecting(false);
            base.OnJobEnd();
        }

        /// <summary>
        /// DevicesListRefreshed fires after every pass, even when UpdateDevices found no change.
        /// </summary>
        protected override void DoInternalWork()
        {
            // Delegate work
            PerformAvoidingWifiUpdates(DoInternalWorkInternal);

            // Fire event
            if (DevicesListRefreshed != null)
            {
                DevicesListRefreshed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// IsDetecting is forced back to false in finally, so it is cleared even if detection
        /// throws.
        /// </summary>
        private void PerformAvoidingWifiUpdates(Procedure func)
        {
            try
            {
                SetIsDetecting(true);
                func();
            }
            finally
            {
                SetIsDetecting(false);
            }
        }

        /// <summary>
        /// Builds the current list of devices and attaches their network adapters
        /// </summary>
        private IList<CompositeDevice> SyncDevices()
        {
            // Build new list of devices
            IList<CompositeDevice> recentDevices;
            if (SimulatedDevice != null)
            {
                recentDevices = new[] { SimulatedDevice };
            }
            else
            {
                // Build list of devices
                recentDevices = BuildDevicesList();
            }

            // Backup devices
            BackupNetworkAdaptersToDevice(recentDevices);

            return recentDevices;
        }

        /// <summary>
        /// Adapters are only attached to devices that have none yet, so a device that already has
        /// adapters keeps them. The machine's adapter list is refreshed at most once per pass, and
        /// only when at least one network card needs it.
        /// </summary>
        private void BackupNetworkAdaptersToDevice(IList<CompositeDevice> devices)
        {
            // Began computer fetch proc
            var fetchDone = false;

            foreach (var device in devices)
            {
                // Does this device have no adapter ?
                if (device.NetworkAdapters.Count <= 0)
                {
                    foreach (var networkCard in device.NetworkCards)
                    {
                        // Fetch computer adapters when a network card is present for the FIRST time
                        if (!fetchDone)
                        {
                            GetAdaptersHelper().RefreshAdapters();
                            fetchDone = true;
                        }

                        // Try to find network adapters
                        var adapter = GetAdaptersHelper().FindAdapter(networkCard, null);

                        // Did we found a related network adapter
                        if (adapter == null)
                        {
                            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, "Network card {0} has no related network adapter.",
                                networkCard.FriendlyName);
                            // A card with no matching adapter is logged and skipped; the device
                            // stays in the list with fewer adapters.
                            continue;
                        }

                        device.NetworkAdapters.Add(adapter);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the list of detected devices that will be given to UI for render
        /// </summary>
        private IList<CompositeDevice> BuildDevicesList()
        {
            // 0. Gather HAL sub-devices, and then build composite devices
            var deviceInfoEnum = GetDevicesHelper().GetAllDevices();
            var deviceInfos = ResolveDevices(deviceInfoEnum);
            var hardware = GetCompositeDevicesBuilder().BuildDevices(deviceInfos);

            // 1. Update the devices cache
            GetDeviceListCache().UpdateAllState(hardware);

            // 2. Plus wifi networks
            var wifiNetworks = BuildWifiNetworkDevices(GetWifiService().AvailableNetworks);
            foreach (var wifiNetwork in wifiNetworks)
            {
                hardware.Add(wifiNetwork);
            }

            // Return
            return hardware;
        }

        /// <summary>
        /// Throws if two entries share the same ElementId, because Dictionary.Add rejects duplicate
        /// keys.
        /// </summary>
        private static Dictionary<uint, DeviceInfo> ResolveDevices(IEnumerable<DeviceInfo> deviceInfoEnum)
        {
            var deviceInfos = new Dictionary<uint, DeviceInfo>();

            // Get list of devices
            foreach (var deviceInfo in deviceInfoEnum)
            {
                deviceInfos.Add(deviceInfo.ElementId, deviceInfo);
            }
            return deviceInfos;
        }

        private void DoInternalWorkInternal()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, StringResolver.GetString(-940370098));
            var devices = SyncDevices();
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, StringResolver.GetString(-940370072), devices.Count);
            UpdateDevices(Devices, devices);
        }

        /// <summary>
        /// Old items missing from the new list go to args.Old, and new items missing from the old
        /// list go to args.New. Matched pairs are merged through Restore. The event fires only when
        /// something was added or removed, or when a merge reported changed properties.
        /// </summary>
        private void UpdateDevices(IThreadSafeList<CompositeDevice> devices, ICollection<CompositeDevice> updated)
        {
            // Technically compare both lists and update UI with changes
            var args = new ElementsChangedEventArgs<CompositeDevice>();
            var needsFullRefresh = false;

            // Prepare operations
            var updatedOld = new ListsHelper.NewElement<CompositeDevice>(itemOld =>
            {
                // Keep track of the removed device
                args.Old.Add(itemOld);
            });
            var updatedNew = new ListsHelper.NewElement<CompositeDevice>(itemNew =>
            {
                // Keep track of the new device
                args.New.Add(itemNew);
            });
            var updateOperation = new ListsHelper.UpdateElement<CompositeDevice>((itemOld, itemNew) =>
            {
                // Do we update properties
                var changed = Restore(itemOld, itemNew);
                if (changed)
                {
                    // Update could not be done via a simple update
                    needsFullRefresh = true;
                }
            });

            // Execute updates
            ListsHelper.Update(devices, updated, updatedNew, updatedOld, updateOperation);
            
            if (needsFullRefresh || args.New.Count > 0 || args.Old.Count > 0)
            {
                OnDevicesListUpdated(args);
            }
        }

        /// <summary>
        /// The existing instance keeps its identity and takes its properties from the new one. It
        /// is logged only when UpdateProps reports a change.
        /// </summary>
        private bool Restore(CompositeDevice device, CompositeDevice deviceNew)
        {
            var needsFullRefresh = device.UpdateProps(deviceNew);
            if (needsFullRefresh)
            {
                OnModemUpdated(device, "RESTORE");
                OnDeviceUpdated(device);
            }
            return needsFullRefresh;
        }

        /// <summary>
        /// Listeners run on a background task, while removal logging and registration of new
        /// devices run here on the caller's thread, so the two can overlap.
        /// </summary>
        private void OnDevicesListUpdated(ElementsChangedEventArgs<CompositeDevice> arguments)
        {
            // Propagate updates to UI
            Procedure notifier = null;
            if (DevicesListUpdated != null)
            {
                TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, "Listing Devices");
                TaskManager.ExecuteBackground(notifier ?? (notifier = () => DevicesListUpdated(this, arguments)));
            }

            // Register new devices
            foreach (var compositeDevice in arguments.Old)
            {
                // A removed item that also appears among the new items is logged as a
                // deregistration rather than a true removal.
                OnDeviceRemoved(arguments.New, compositeDevice);
            }
            foreach (var compositeDevice in arguments.New)
            {
                OnDeviceAdded(arguments.Old, compositeDevice);
                // Only valid devices are handed to the installation controller; invalid ones are
                // just logged.
                if (compositeDevice.IsValid)
                {
                    GetInstallationHelper().RegisterDevice(compositeDevice);
                }
            }
        }

        /// <summary>
        /// Refreshes only when at least one of the networks that appeared or disappeared is a
        /// DORLATO profile; changes to other networks are ignored.
        /// </summary>
        private void OnWifiChanged(object sender, ElementEventArgs<IList<WifiInfo>> e)
        {
            var refresh = false;
            foreach (var wifiInfo in e.Element)
            {
                if (wifiInfo.ProfileType == ProfileType.Dorlato)
                {
                    refresh = true;
                    break;
                }
            }

            if (refresh)
            {
                NotifyDevicesListUpdated(true);
            }
        }

        /// <summary>
        /// Triggered when the list of available wifi networks has been updated
        /// </summary>
        private void HandleWifiConfigurationRefreshed(object sender, EventArgs e)
        {
            // Get list
            var networks = GetWifiService().AvailableNetworks;

            // Loop until wifi network to refresh found
            var refresh = networks.LoopUntil(item => item.ProfileType, ProfileType.Dorlato);
            if (refresh)
            {
                NotifyDevicesListUpdated(true);
            }
        }

        private IList<CompositeDevice> BuildWifiNetworkDevices(IThreadSafeList<WifiInfo> networks)
        {
            // Get list
            var list = new List<CompositeDevice>();

            networks.ForEach(network => AddWifiNetworkDevice(list, network));

            return list;
        }

        private void AddWifiNetworkDevice(IList<CompositeDevice> list, WifiInfo network)
        {
            // Exclude non DORLATO networks
            if (network.ProfileType == ProfileType.Dorlato)
            {
                var item = BuildWifiNetworkDevice(network);
                list.Add(item);
            }
        }

        /// <summary>
        /// Builds a virtual device for a DORLATO Wi-Fi network, tied to the machine's Wi-Fi
        /// adapter. Its Id is the SSID's string hash cast to uint, so two different SSIDs can share
        /// an Id.
        /// </summary>
        private CompositeDevice BuildWifiNetworkDevice(WifiInfo network)
        {
            // Get up-to-date wireless network adapter PnP instance ID
            var adapter = GetAdaptersHelper().WifiAdapter;

            // Device 
            var device = new CompositeDevice()
            {
                Id = (uint)network.Ssid.GetHashCode(),
                DeviceId = network.Ssid, // Must be UNIQUE
                FunctionalId = network.Ssid,
                Description = network.Ssid,
                VendorId = StringResolver.GetString(-940369712),
                ProductId = ProductsIds.WifiWebTrotter,
                IsValid = true,
                IsVirtual = true,
            };

            // Device info
            var deviceInfo = new WifiDeviceInfo()
            {
                Id = network.Ssid + @"\" + network.ConnectionState,
                Network = network,
                InstanceId = adapter.PnpInstanceId,
                FriendlyName = adapter.FriendlyName,
                Description = network.Ssid,
                RegValue = network.Ssid,
            };

            device.Devices.Add(deviceInfo);

            // Populate device
            device.NetworkAdapters.Add(adapter);

            // Sync
            device.SyncDevices();

            return device;
        }

        private static void OnDeviceAdded(IEnumerable<CompositeDevice> olds, CompositeDevice newItem)
        {
            var wasRegistered = Contains(olds, newItem);
            var text = wasRegistered ? "[REREGISTER]" : "[NEW]";
            OnModemUpdated(newItem, text);

            OnDeviceUpdated(newItem);
        }

        private static void OnDeviceRemoved(IEnumerable<CompositeDevice> olds, CompositeDevice newItem)
        {
            var wasRegistered = Contains(olds, newItem);
            var text = wasRegistered ? "[DEREGISTER]" : "[REMOVED]";
            OnModemUpdated(newItem, text);
        }

        /// <summary>
        /// Matches devices by DevicePath, not by reference.
        /// </summary>
        private static bool Contains(IEnumerable<CompositeDevice> items, CompositeDevice newItem)
        {
            var found = false;
            foreach (var oldItem in items)
            {
                if (oldItem.DevicePath == newItem.DevicePath)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        private static void OnModemUpdated(CompositeDevice item, string text)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.DiagnosticSwitch09, "Line {0}, {1}, Valid {2}, Devices {3}, NetAdapters {4}",
                  text, item.Description, item.IsValid, item.Devices.Count, item.NetworkAdapters.Count);
        }

        private static void OnDeviceUpdated(CompositeDevice item)
        {
            item.Devices.ForEach(LogDeviceInfo);
            item.NetworkAdapters.ForEach(LogAdapterInfo);
        }

        #region Traces

        private static void LogDeviceInfo(DeviceInfo device)
        {
            var text = new StringBuilder();
            text.AppendFormat(" FriendlyName: {0}", device.FriendlyName);
            if (!string.IsNullOrEmpty(device.RegValue))
            {
                text.AppendFormat(" RegValue: {0}", device.RegValue);
            }
            if (device.Problem != DeviceProblem.None)
            {
                text.AppendFormat(" Problem: {0}", device.Problem);
            }
            text.AppendFormat(" Id: {0:X} Parent: {1:X} Type: {2}", device.ElementId, device.Parent, device.Type);
            if (!string.IsNullOrEmpty(device.InstanceId))
            {
                text.AppendFormat(" InstanceId: {0}", device.InstanceId);
            }
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, text.ToString());
        }

        internal static void LogAdapterInfo(Adapter adapter)
        {
            var text = new StringBuilder();
            text.AppendFormat(" FriendlyName: {0} InterfaceId: {1} PnpInstanceId: {2}", adapter.FriendlyName, adapter.InterfaceId, adapter.PnpInstanceId);
            if (adapter.GatewayAddress != null)
            {
                text.AppendFormat(" @{0}", adapter.GatewayAddress);
            }
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch09, text.ToString());
        }

        #endregion
    }
}
