using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Executors;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers
{
    /// <summary>
    /// The AT helper of a modem: one executor on the modem's serial port and one answers set,
    /// shared by the PIN, networks, SMS, phone-book, device-information, initialization and
    /// connection helpers, each created on first use by its Create method (which the helpers of
    /// particular modems override). It supports any device that has a port for AT commands; one
    /// that names a vendor or a device path supports only the devices that match them.
    /// </summary>
    public class GenericATHelpers : EmptyATHelper, IATSimHelper
    {
        private IATPinHelper _pinHelper;
        private IATSmsHelper _smsHelper;
        private IATPhonebookHelper _phonebookHelper;
        private IATConnectionHelper _connectionHelper;
        private IATNetworksHelper _networksHelper;
        private IATDongleInfoHelper _dongleInfoHelper;
        private IATInitializationHelper _initializationHelper;
        private INdisApiHelperFactory _ndisApiHelperFactory;

        public GenericATHelpers()
        {
            Name = "GenericATHelpers";
            AsyncAnswersHelper = new ATAsyncAnswers();
            SimExecutor = new SimExecutor(AsyncAnswersHelper);
        }

        public override string FriendlyName
        {
            get { return Name; }
        }

        public string Name { get; protected set; }

        /// <summary>
        /// Gets or sets the vendor of the devices supported; empty for any vendor.
        /// </summary>
        public string VendorId { get; protected set; }

        /// <summary>
        /// Gets or sets a part of the path of the devices supported; empty for any path.
        /// </summary>
        public string DevicePath { get; protected set; }

        public SimContext Context { get; set; }

        public CompositeDevice Device { get; set; }

        public IATPinHelper PinHelper
        {
            get { return Part(ref _pinHelper, CreatePinHelper); }
        }

        public IATSmsHelper SmsHelper
        {
            get { return Part(ref _smsHelper, CreateSmsHelper); }
        }

        public IATPhonebookHelper PhonebookHelper
        {
            get { return Part(ref _phonebookHelper, CreatePhonebookHelper); }
        }

        public IATConnectionHelper ConnectionHelper
        {
            get { return Part(ref _connectionHelper, CreateConnectionHelper); }
        }

        public IATNetworksHelper NetworksHelper
        {
            get { return Part(ref _networksHelper, CreateNetworksHelper); }
        }

        public IATDongleInfoHelper DongleInfoHelper
        {
            get { return Part(ref _dongleInfoHelper, CreateDongleInfoHelper); }
        }

        public IATInitializationHelper InitializationHelper
        {
            get { return Part(ref _initializationHelper, CreateInitializationHelper); }
        }

        public INdisApiHelperFactory NdisApiHelperFactory
        {
            get { return _ndisApiHelperFactory ?? (_ndisApiHelperFactory = CreateNdisApiHelperFactory()); }
        }

        /// <summary>
        /// A generic modem is dialled (RAS) through its modem port.
        /// </summary>
        public virtual MobileConnectionType SupportedConnections
        {
            get { return MobileConnectionType.Ras; }
        }

        public virtual DeviceType ComPortsType
        {
            get { return DeviceType.InteractivePort; }
        }

        public virtual bool CanSaveAuthenticationCredentials
        {
            get { return true; }
        }

        public virtual int AttachRetriesCount
        {
            get { return 3; }
        }

        public virtual TimeSpan AttachRetryWait
        {
            get { return TimeSpan.FromSeconds(5); }
        }

        /// <summary>
        /// Null for a device that the helper does not support; else one point for each of the
        /// vendor and the path that the helper names, so that the helper of a particular modem
        /// comes before the generic one.
        /// </summary>
        public virtual int? GetSupportMetric(CompositeDevice device)
        {
            if (!IsValidDevice(device))
            {
                return null;
            }
            return (string.IsNullOrEmpty(VendorId) ? 0 : 1) + (string.IsNullOrEmpty(DevicePath) ? 0 : 1);
        }

        /// <summary>
        /// A device with a port for AT commands, of the vendor and path that the helper names.
        /// </summary>
        protected virtual bool IsValidDevice(CompositeDevice device)
        {
            if (device == null || device.SelectedPort == null)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(VendorId) && !string.Equals(VendorId, device.VendorId, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return string.IsNullOrEmpty(DevicePath) || (device.DevicePath != null && device.DevicePath.IndexOf(DevicePath, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public virtual ActionStatus AcquirePort(string portName)
        {
            return SimExecutor.AcquirePort(portName, Device);
        }

        public virtual void FreePort()
        {
            SimExecutor.FreePort();
        }

        /// <summary>
        /// The generic helpers keep nothing read from the device.
        /// </summary>
        public virtual void ClearCache()
        {
        }

        public override void OnBeforeSimReady()
        {
            foreach (IATHelper helper in CreatedParts())
            {
                helper.OnBeforeSimReady();
            }
        }

        public override void OnSimReady()
        {
            foreach (IATHelper helper in CreatedParts())
            {
                helper.OnSimReady();
            }
        }

        protected virtual IATPinHelper CreatePinHelper()
        {
            return new GenericPinCommandsHelper();
        }

        protected virtual IATSmsHelper CreateSmsHelper()
        {
            return new GenericSmsCommandsHelper();
        }

        protected virtual IATPhonebookHelper CreatePhonebookHelper()
        {
            return new DORLATO.PhonebookHelper();
        }

        protected virtual IATConnectionHelper CreateConnectionHelper()
        {
            return new GenericATConnectionHelper();
        }

        protected virtual IATNetworksHelper CreateNetworksHelper()
        {
            return new GenericATNetworksHelper();
        }

        protected virtual IATDongleInfoHelper CreateDongleInfoHelper()
        {
            return new GenericATDongleInfoHelper();
        }

        protected virtual IATInitializationHelper CreateInitializationHelper()
        {
            return new GenericATInitializationHelper();
        }

        /// <summary>
        /// A generic modem has no network card of its own to drive.
        /// </summary>
        protected virtual INdisApiHelperFactory CreateNdisApiHelperFactory()
        {
            return null;
        }

        private T Part<T>(ref T part, Func<T> create) where T : class, IATHelper
        {
            if (part == null)
            {
                T created = create();
                if (created != null)
                {
                    created.SimExecutor = SimExecutor;
                    created.AsyncAnswersHelper = AsyncAnswersHelper;
                }
                part = created;
            }
            return part;
        }

        private IEnumerable<IATHelper> CreatedParts()
        {
            var parts = new IATHelper[] { _initializationHelper, _pinHelper, _networksHelper, _smsHelper, _phonebookHelper, _dongleInfoHelper, _connectionHelper };
            foreach (IATHelper part in parts)
            {
                if (part != null)
                {
                    yield return part;
                }
            }
        }
    }
}
