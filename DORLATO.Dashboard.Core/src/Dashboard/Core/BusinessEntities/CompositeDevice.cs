using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// A device made of several parts seen by Windows as separate devices: modem, interactive
    /// (AT) port, network card, and the network adapters bound to the card. A Wi-Fi network of a
    /// mobile router and the simulated device are virtual composite devices.
    /// A device keeps its identity (DevicePath, DeviceId, FunctionalId) across scans: the device
    /// built by a new scan is matched to the listed one with Equals and merged into it with
    /// UpdateProps.
    /// </summary>
    public class CompositeDevice : NotifyObject, ICompositeDeviceIdentifier
    {
        private readonly object _syncRoot = new object();
        private string _description;
        private bool _isValid;

        static CompositeDevice()
        {
            CorpInstancePatterns = new List<string>();
        }

        public CompositeDevice()
        {
            Devices = new List<DeviceInfo>();
            NetworkAdapters = new List<Adapter>();
            NetworkInformation = new MobileNetworkInformation();
        }

        #region Identity

        /// <summary>
        /// Gets or sets the device node id of the device; sub-devices name it as their Parent.
        /// </summary>
        public uint Id { get; set; }

        /// <summary>
        /// Gets or sets the id that tells this device from the others; it must be unique.
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the id of the function when one physical device is split into several
        /// composite devices (one per function).
        /// </summary>
        public string FunctionalId { get; set; }

        /// <summary>
        /// Gets or sets the Plug and Play instance path of the device (installation scripts match
        /// it with their instance patterns).
        /// </summary>
        public string DevicePath { get; set; }

        public string VendorId { get; set; }

        public string ProductId { get; set; }

        #endregion

        #region Description

        public string Description
        {
            get { return _description; }
            set { SetProperty("Description", ref _description, value); }
        }

        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device is usable as it is; an invalid
        /// device needs its drivers installed. Set by Validate, or directly for devices that have
        /// no drivers.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty("IsValid", ref _isValid, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device has no hardware of its own (Wi-Fi
        /// network, simulated device); its sub-devices then need no drivers.
        /// </summary>
        public bool IsVirtual { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the interactive port must not be used; the
        /// modem is then the selected port.
        /// </summary>
        public bool InteractivePortDisabled { get; set; }

        #endregion

        #region Parts

        /// <summary>
        /// Gets the sub-devices. After changing them, call SyncDevices (or Validate).
        /// </summary>
        public List<DeviceInfo> Devices { get; private set; }

        /// <summary>
        /// Gets the network adapters bound to the device's network cards.
        /// </summary>
        public List<Adapter> NetworkAdapters { get; private set; }

        /// <summary>
        /// Gets the state of the mobile network seen through this device; it stays the same
        /// object for the life of the device.
        /// </summary>
        public MobileNetworkInformation NetworkInformation { get; private set; }

        public DashBoard.Core.BusinessEntities.ConnectionState ConnectionState
        {
            get { return NetworkInformation.ConnectionState; }
        }

        public DeviceInfo FirstModem
        {
            get { return GetFirstDevice(DeviceType.Modem); }
        }

        public DeviceInfo FirstInteractivePort
        {
            get { return GetFirstDevice(DeviceType.InteractivePort); }
        }

        public DeviceInfo FirstNetworkCard
        {
            get { return GetFirstDevice(DeviceType.NetworkCard); }
        }

        /// <summary>
        /// Gets a copy of the list of network cards, in sub-device order.
        /// </summary>
        public IList<DeviceInfo> NetworkCards
        {
            get
            {
                var cards = new List<DeviceInfo>();
                lock (_syncRoot)
                {
                    foreach (var device in Devices)
                    {
                        if (device != null && device.Type == DeviceType.NetworkCard)
                        {
                            cards.Add(device);
                        }
                    }
                }
                return cards;
            }
        }

        /// <summary>
        /// Gets the port that AT commands go through: the interactive port, or the modem when there
        /// is no interactive port or it is disabled. Null when the device has neither.
        /// </summary>
        public DeviceInfo SelectedPort
        {
            get
            {
                var port = InteractivePortDisabled ? null : FirstInteractivePort;
                return port ?? FirstModem;
            }
        }

        public Adapter FirstNetworkAdapter
        {
            get
            {
                lock (_syncRoot)
                {
                    return NetworkAdapters.Count > 0 ? NetworkAdapters[0] : null;
                }
            }
        }

        #endregion

        #region Corporate devices

        /// <summary>
        /// Gets the regular expressions (matched without regard to case) of the Plug and Play
        /// instance ids of the devices that the Dashboard manages. Empty until filled.
        /// </summary>
        public static IList<string> CorpInstancePatterns { get; private set; }

        /// <summary>
        /// Tells whether a Plug and Play instance id belongs to a device that the Dashboard
        /// manages: it matches one of CorpInstancePatterns. A null or empty id never does.
        /// </summary>
        public static bool IsCorp(string instanceId)
        {
            if (string.IsNullOrEmpty(instanceId))
            {
                return false;
            }

            foreach (var pattern in CorpInstancePatterns)
            {
                if (!string.IsNullOrEmpty(pattern) &&
                    RegexHelper.IsRegexMatch(instanceId, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Brings the device in line with its sub-devices after they changed: sub-devices with no
        /// Parent get this device's Id, and the views of the parts (FirstModem, SelectedPort...)
        /// are announced as changed.
        /// </summary>
        public void SyncDevices()
        {
            lock (_syncRoot)
            {
                foreach (var device in Devices)
                {
                    if (device != null && !device.Parent.HasValue)
                    {
                        device.Parent = Id;
                    }
                }
            }

            OnPropertyChanged("Devices");
            OnPropertyChanged("FirstModem");
            OnPropertyChanged("FirstInteractivePort");
            OnPropertyChanged("FirstNetworkCard");
            OnPropertyChanged("NetworkCards");
            OnPropertyChanged("SelectedPort");
            OnPropertyChanged("FirstNetworkAdapter");
        }

        /// <summary>
        /// Works out IsValid: the device must have a modem, an interactive port or a network card,
        /// and, unless it is virtual, every sub-device must be installed and report no problem.
        /// A device with no sub-device is never valid.
        /// </summary>
        public void Validate()
        {
            SyncDevices();

            bool usable = FirstModem != null || FirstInteractivePort != null || FirstNetworkCard != null;
            bool ready = true;
            if (!IsVirtual)
            {
                lock (_syncRoot)
                {
                    foreach (var device in Devices)
                    {
                        if (device == null || !device.IsReady() || device.InstallState != InstallState.Installed)
                        {
                            ready = false;
                            break;
                        }
                    }
                }
            }

            IsValid = usable && ready;
        }

        /// <summary>
        /// Takes the state of the same device seen by a newer scan, keeping this instance (and its
        /// NetworkInformation). Identity fields are not copied. Sub-devices are matched with
        /// DeviceInfo.Equals: gone ones are removed, new ones added, matched ones updated; the
        /// adapters are replaced when the set differs. Returns true when anything changed.
        /// </summary>
        public bool UpdateProps(CompositeDevice newDevice)
        {
            if (newDevice == null)
            {
                throw new ArgumentNullException("newDevice");
            }

            if (ReferenceEquals(newDevice, this))
            {
                return false;
            }

            bool changed = false;

            if (Id != newDevice.Id)
            {
                Id = newDevice.Id;
                changed = true;
            }

            if (Description != newDevice.Description)
            {
                Description = newDevice.Description;
                changed = true;
            }

            if (Manufacturer != newDevice.Manufacturer)
            {
                Manufacturer = newDevice.Manufacturer;
                changed = true;
            }

            if (VendorId != newDevice.VendorId)
            {
                VendorId = newDevice.VendorId;
                changed = true;
            }

            if (ProductId != newDevice.ProductId)
            {
                ProductId = newDevice.ProductId;
                changed = true;
            }

            if (IsVirtual != newDevice.IsVirtual)
            {
                IsVirtual = newDevice.IsVirtual;
                changed = true;
            }

            if (InteractivePortDisabled != newDevice.InteractivePortDisabled)
            {
                InteractivePortDisabled = newDevice.InteractivePortDisabled;
                changed = true;
            }

            if (IsValid != newDevice.IsValid)
            {
                IsValid = newDevice.IsValid;
                changed = true;
            }

            List<DeviceInfo> newDevices;
            List<Adapter> newAdapters;
            lock (newDevice._syncRoot)
            {
                newDevices = new List<DeviceInfo>(newDevice.Devices);
                newAdapters = new List<Adapter>(newDevice.NetworkAdapters);
            }

            lock (_syncRoot)
            {
                changed |= UpdateDevices(newDevices);
                changed |= UpdateAdapters(newAdapters);
            }

            if (changed)
            {
                SyncDevices();
            }

            return changed;
        }

        private bool UpdateDevices(List<DeviceInfo> newDevices)
        {
            bool changed = false;

            for (int i = Devices.Count - 1; i >= 0; i--)
            {
                if (!newDevices.Contains(Devices[i]))
                {
                    Devices.RemoveAt(i);
                    changed = true;
                }
            }

            foreach (var newDevice in newDevices)
            {
                int index = Devices.IndexOf(newDevice);
                if (index < 0)
                {
                    Devices.Add(newDevice);
                    changed = true;
                }
                else if (Devices[index] != null && newDevice != null)
                {
                    changed |= Devices[index].UpdateProps(newDevice);
                }
            }

            return changed;
        }

        private bool UpdateAdapters(List<Adapter> newAdapters)
        {
            bool same = NetworkAdapters.Count == newAdapters.Count;
            for (int i = 0; same && i < newAdapters.Count; i++)
            {
                same = Equals(NetworkAdapters[i], newAdapters[i]);
            }

            if (same)
            {
                return false;
            }

            NetworkAdapters.Clear();
            NetworkAdapters.AddRange(newAdapters);
            return true;
        }

        private DeviceInfo GetFirstDevice(DeviceType type)
        {
            lock (_syncRoot)
            {
                foreach (var device in Devices)
                {
                    if (device != null && device.Type == type)
                    {
                        return device;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the path, vendor and product ids are kept, e.g. to be saved with the devices that
        /// were installed.
        /// </summary>
        public static implicit operator CompositeDeviceIdentifier(CompositeDevice device)
        {
            return device == null ? null : new CompositeDeviceIdentifier(device);
        }

        /// <summary>
        /// Two composite devices are equal when DevicePath, DeviceId and FunctionalId are all
        /// equal (ordinal; two nulls are equal). An identifier is never equal to a device.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            var other = obj as CompositeDevice;
            return other != null &&
                   string.Equals(DevicePath, other.DevicePath, StringComparison.Ordinal) &&
                   string.Equals(DeviceId, other.DeviceId, StringComparison.Ordinal) &&
                   string.Equals(FunctionalId, other.FunctionalId, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            int hash = DevicePath == null ? 0 : DevicePath.GetHashCode();
            hash = (hash * 31) + (DeviceId == null ? 0 : DeviceId.GetHashCode());
            hash = (hash * 31) + (FunctionalId == null ? 0 : FunctionalId.GetHashCode());
            return hash;
        }

        public override string ToString()
        {
            return Description ?? DeviceId ?? DevicePath ?? string.Empty;
        }

        #endregion
    }
}
