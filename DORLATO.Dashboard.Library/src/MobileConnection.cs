/*
 * Manages a connection through an integrated mobile modem by maintaining a RAS dial-up entry. The
 * constructor gets a RAS helper from the factory and registers it with the base class, and
 * Dispose2 reverses both steps. TryAttachDongle records the port's DeviceInfo, sets the helper's
 * entry name from the current operator configuration and hooks device events; ReleaseDongle clears
 * the DeviceInfo and unhooks the events. ResetNetworkStats uses that DeviceInfo to create or
 * refresh the RAS entry before running the base logic. Start, suspend and stop are passed to the
 * RAS helper before the base handlers run.
 */
using System;
using System.Linq;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Exceptions;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
    sealed class MobileConnection : ConnectionManagerBase
    {
        private IRasHelper _rasHelper;
        private IRoutingHelper _routingHelper;
        private DeviceInfo _device;
        private RasProperties _connectionProperties;

        public MobileConnection()
        {
            // Marks this manager as a WUAN connection for the base class before the helper is
            // created.
            SetConnectionType(MobileConnectionType.WUAN);
            _RasHelper = Factory.Instance.Helpers.CreateRasHelper();
            // Dispose2 undoes this registration with UnsubscribeHelper on the same instance before
            // disposing it.
            SubscribeHelper(_RasHelper);
        }

        /// <summary>
        /// Gets the friendly name of the network connection
        /// </summary>
        public override string FriendlyName
        {
            get { return "Integrated"; }
        }

        private IRasHelper _RasHelper
        {
            get { return _rasHelper; }
            set { _rasHelper = value; }
        }

        /// <summary>
        /// Gets or sets the routing helper
        /// </summary>
        public override IRoutingHelper RoutingHelper
        {
            get { return _routingHelper; }
            set { _routingHelper = value; }
        }

        /// <summary>
        /// Gets the RAS helper used to access RAS API functions.
        /// </summary>
        public override IConnectionHelper ConnectionHelper
        {
            get
            {
                // Returns the same RAS helper instance, so callers share its EntryName and
                // lifecycle state with this class.
                return _RasHelper;
            }
        }

        public DeviceInfo GetDeviceInfo()
        {
            return _device;
        }

        /// <summary>
        /// Set by TryAttachDongle and cleared to null by ReleaseDongle; ResetNetworkStats and
        /// ShouldUpdateProperties read its FriendlyName as the RAS port name.
        /// </summary>
        public void SetDeviceInfo(DeviceInfo device)
        {
            _device = device;
        }

        public override RasProperties ConnectionProperties
        {
            get { return _connectionProperties; }
            set { _connectionProperties = value; }
        }

        protected override void Dispose2(bool disposing)
        {
            // Disposal of wrappers
            if (disposing)
            {
                // Unregistering comes before Dispose so the base class stops referring to the
                // helper before it is disposed.
                UnsubscribeHelper(_RasHelper);
                _RasHelper.Dispose();
            }
        }

       
        /// <summary>
        /// Prepare the mobile device for connection
        /// </summary>
        protected override bool ResetNetworkStats()
        {
            CompositeDevice device = Dongle;
            IOperatorConfiguration opConfig = OperatorService.Current;

            // With no dongle or no operator configuration, returns false without touching the RAS
            // entry.
            if (device == null || opConfig == null) return false;

            // A dongle without a modem throws rather than returning false, so callers get a
            // distinct error.
            if (device.FirstModem == null)
                throw new RasException(DORLATO.Dashboard.Resources.Library.Messages.UnknowModemCom);

            // Update the entry name to use
            string entryName = opConfig.RasConfiguration.MobileConnectivityName;
            // The entry name is read again here because the operator configuration may have
            // changed since the dongle was attached.
            _RasHelper.EntryName = entryName;

            RasProperties connProperties;
            // When the helper says an adapter must be created, any stored properties are ignored
            // and a new entry is always written.
            if (_RasHelper.ShouldCreateAdapter()) connProperties = null;
            else
                connProperties = _RasHelper.GetConnectionProperties(entryName);

            // An existing entry is rewritten only when its name, port or phone number differs; for
            // example, the same name and number with a different device friendly name still
            // triggers a rewrite.
            if(connProperties == null || ShouldUpdateProperties(connProperties, entryName, opConfig.RasConfiguration.DialNumber))
            {
                connProperties = new RasProperties { Name = entryName, PortName = GetDeviceInfo().FriendlyName, PhoneNumber = opConfig.RasConfiguration.DialNumber };
                // If the entry cannot be written, returns false and the base ResetNetworkStats is
                // skipped.
                if( ! _RasHelper.SetConnectionProperties(connProperties)) return false;
            }
            return base.ResetNetworkStats();
        }

        private bool ShouldUpdateProperties(RasProperties connProperties, string entryName, string phoneNumber)
        {
            // Uses exact, case-sensitive string equality on all three fields.
            return ! (connProperties.Name == entryName && connProperties.PortName == GetDeviceInfo().FriendlyName && connProperties.PhoneNumber == phoneNumber);
        }

        /// <summary>
        /// This method remove the unused event from the device
        /// </summary>
        protected override void ReleaseDongle(CompositeDevice device)
        {
            // Device info is cleared even when device is null.
            SetDeviceInfo(null);
            // Unregister to events
            if (device != null)
            {
                device.NetworkInformation.Connected -= OnConnectedDevice;
                device.NetworkInformation.Disconnected -= OnDisconnectedDevice;
            }
        }

        /// <summary>
        /// Register to the proper device events
        /// </summary>
        protected override bool TryAttachDongle(CompositeDevice device, DeviceInfo port)
        {
            // Returns false before recording the port, so a failed attach leaves the earlier
            // device info in place.
            if (device == null || OperatorService.Current == null) return false;
            SetDeviceInfo(port);
            // Update the entry name to use
            _RasHelper.EntryName = OperatorService.Current.RasConfiguration.MobileConnectivityName;
            device.NetworkInformation.Connected += OnConnectedDevice;
            device.NetworkInformation.Disconnected += OnDisconnectedDevice;
            return true;
        }

        /// <summary>
        /// Both device handlers are empty; they are attached here and detached again in
        /// ReleaseDongle.
        /// </summary>
        void OnDisconnectedDevice(object sender, EventArgs e)
        {
        }

        void OnConnectedDevice(object sender, EventArgs e)
        {
        }

        protected override void OnStarted()
        {
            _RasHelper.Start();
            base.OnStarted();
        }

        protected override void OnSuspended()
        {
            _RasHelper.Suspend();
            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            _RasHelper.Stop();
            base.OnStopped();
        }
    }

}
