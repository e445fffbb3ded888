/*
 * Keeps the network information of the current dongle up to date, both on a timer and when the SIM
 * helper reports a registration change, and turns each difference into an event. DoInternalWork
 * copies five fields of dongle.NetworkInformation and lets the SIM helper refill that same object.
 * It then compares the old values with the new ones, and every subscriber receives the shared,
 * already updated object rather than a copy. Assigning SimHelper is what wires the registration
 * notifications. Stopping resets the registration state to Unknown, so after a restart any known
 * state counts as a change.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.DashBoard.Core.EventArguments;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Polls the registration, access technology, cell and roaming state of the dongle into its
    /// network information, and tells which of them changed. It also refreshes when the device
    /// notifies a registration change.
    /// </summary>
    internal sealed class MobileNetworkInfoService : BaseService, IMobileNetworkInfoService
    {
        /// <summary>
        /// Backing field of SimHelper, read directly by DoInternalWork so the readiness check and
        /// the fill use the same helper.
        /// </summary>
        private ISimHelper _simHelper;

        public MobileNetworkInfoService()
        {
            // The polling period comes from the application settings, not from the caller.
            Interval = SimSettings.Default.NetworkInfoRefreshInterval;
            // A registration notification is read at once rather than held back.
            AvoidQuickRefresh = false;
        }

        public event EventHandler<ElementEventArgs<MobileNetworkInformation>> RegistrationStateChanged;
        public event EventHandler<ElementEventArgs<MobileNetworkInformation>> AccessTechnologyChanged;
        public event EventHandler<ElementEventArgs<MobileNetworkInformation>> LocationAreaCodeChanged;
        public event EventHandler<ElementEventArgs<MobileNetworkInformation>> CellInfoChanged;
        public event EventHandler<ElementEventArgs<MobileNetworkInformation>> AbroadChanged;

        public override string FriendlyName
        {
            get { return "MobileNetworkInfoService"; }
        }

        public CompositeDevice Dongle { get; set; }

        public bool CanUpdateConnectionState { get; set; }

        public IDongleConnectionService CurrentConnector { get; set; }

        public ISimHelper SimHelper
        {
            get { return _simHelper; }
            set
            {
                // Detaching from the old helper first means a replaced helper no longer triggers
                // refreshes, and assigning null leaves no subscription at all.
                if (_simHelper != null)
                {
                    _simHelper.RegistrationNotification -= OnRegistrationNotification;
                }
                _simHelper = value;
                if (_simHelper != null)
                {
                    _simHelper.RegistrationNotification += OnRegistrationNotification;
                }
            }
        }

        /// <summary>
        /// There is nothing to prepare here, because the wiring is done by the property setters.
        /// </summary>
        public void Initialize()
        {
        }

        private void OnRegistrationNotification(object sender, EventArgs e)
        {
            // Any registration notification leads to a refresh, whatever its arguments.
            Refresh();
        }

        /// <summary>
        /// Reads the network state of the dongle while its SIM is ready, then raises one event for
        /// each value that changed. The connection state is read too when allowed.
        /// </summary>
        protected override void DoInternalWork()
        {
            // Reading Dongle once keeps the whole pass on one device, even if the property is
            // reassigned meanwhile.
            CompositeDevice dongle = Dongle;
            // Without a device, a helper or a ready SIM, the pass reads nothing and raises
            // nothing, so the previous values stay in place.
            if (dongle == null || _simHelper == null || !_simHelper.IsReady)
            {
                return;
            }

            // The values are copied before the fill, because FillNetworkInformation writes into
            // this same object; without the copies there would be nothing to compare against.
            MobileNetworkInformation info = dongle.NetworkInformation;
            RegistrationState registration = info.RegistrationState;
            MobileAccessTechnology technology = info.AccessTechnology;
            string lac = info.Lac;
            string cellInfo = info.CellInfo;
            bool isAbroad = info.IsAbroad;

            _simHelper.RunLockedCommandsSet(() => _simHelper.FillNetworkInformation(info));

            // The connection status is updated before any change event is raised.
            if (CanUpdateConnectionState && CurrentConnector != null)
            {
                CurrentConnector.UpdateConnectionStatus();
            }

            // Several events can fire in one pass, always in this order: registration, technology,
            // LAC, cell, abroad.
            if (registration != info.RegistrationState)
            {
                Raise(RegistrationStateChanged, info);
            }
            if (technology != info.AccessTechnology)
            {
                Raise(AccessTechnologyChanged, info);
            }
            // The comparison is ordinal, so "1A2B" becoming "1a2b" raises the event, while null
            // staying null does not.
            if (!string.Equals(lac, info.Lac, StringComparison.Ordinal))
            {
                Raise(LocationAreaCodeChanged, info);
            }
            if (!string.Equals(cellInfo, info.CellInfo, StringComparison.Ordinal))
            {
                Raise(CellInfoChanged, info);
            }
            if (isAbroad != info.IsAbroad)
            {
                Raise(AbroadChanged, info);
            }
        }

        protected override void OnStopped()
        {
            base.OnStopped();
            CompositeDevice dongle = Dongle;
            if (dongle != null)
            {
                // Forgetting the registration state here is what makes the next pass after a start
                // report it as changed.
                dongle.NetworkInformation.RegistrationState = RegistrationState.Unknown;
            }
        }

        private void Raise(EventHandler<ElementEventArgs<MobileNetworkInformation>> handler, MobileNetworkInformation info)
        {
            // An event with no subscribers is skipped.
            if (handler != null)
            {
                handler(this, new ElementEventArgs<MobileNetworkInformation>(info));
            }
        }
    }
}
