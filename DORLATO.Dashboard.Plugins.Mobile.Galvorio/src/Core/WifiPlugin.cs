/*
 * Connects a Wi-Fi attached device to the dashboard: it declares Wi-Fi as the supported
 * connection, builds the device helpers the framework asks for, and opens and closes the device
 * port over the Wi-Fi link. AcquirePort connects to the device's network if it is not connected
 * yet, points the shared helper at the routing helper's Wi-Fi adapter, clears caches and only then
 * subscribes to the Wi-Fi service's Connected and Disconnected events; FreePort undoes these steps
 * in reverse order. The Wi-Fi service and routing helper come in through their setters and must be
 * set before AcquirePort, FreePort or SubscribeConnected run. A Users-profile connection whose
 * gateway no other interface claims triggers a delayed default route and organization setup.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties;
using DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities;
using DORLATO.Dashboard.Resources;
using DORLATO.Dashboard.Settings;
using DORLATO.Dashboard.Settings.Const;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;
using WifiConnection = DORLATO.DashBoard.Core.BusinessEntities.WifiConnection;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;



namespace Core
{
    internal sealed class WifiPlugin : GalvorioAtSimHelper, IPluginSupport<CompositeDevice>
    {
        #region fields

        /// <summary>
        /// Passed to the task manager with each delayed connection refresh.
        /// </summary>
        private readonly object _wifiRefreshLock;
        private IWifiService _wifiService;
        private IRoutingHelper _routingHelper;

        #endregion

        #region constructor

        public WifiPlugin()
        {
            _wifiRefreshLock = new object();

            ProductIds = new string[] { ProductsIds.WifiWebTrotter };
            Name = GenericSettings.WebTrotter_Plugin_Name;
        }

        #endregion

        #region public properties

        public override MobileConnectionType SupportedConnections { get { return MobileConnectionType.Wifi; } }
        public override DeviceType ComPortsType { get { return DeviceType.Wifi; } }
        public override bool CanSaveAuthenticationCredentials { get { return true; } }
        public override int AttachRetriesCount { get { return WebTrotterSettings.Default.AttachRetriesCount; } }
        public override TimeSpan AttachRetryWait { get { return WebTrotterSettings.Default.AttachRetryWait; } }
        #endregion

        #region public methods

        public IWifiService GetWifiService()
        {
            return _wifiService;
        }

        public void SetWifiService(IWifiService wifiService)
        {
            _wifiService = wifiService;
        }

        public IRoutingHelper GetRoutingHelper()
        {
            return _routingHelper;
        }

        public void SetRoutingHelper(IRoutingHelper routingHelper)
        {
            _routingHelper = routingHelper;
        }

        protected override bool IsValidNdisDongle(CompositeDevice devInfo)
        {
            var networkCard = devInfo.FirstNetworkCard;
            // Accepts a device only when its first network card is Wi-Fi device info; the is test
            // is already false for null.
            return networkCard != null && networkCard is WifiDeviceInfo;
        }

        public void SubscribeConnected()
        {
            // Also handles the current main connection at once, so a link that was up before
            // subscribing is not missed.
            GetWifiService().Connected += new EventHandler<ConnectionEventArgs<WifiProfile>>(this.OnWifiConnected);
            OnWifiConnected(GetWifiService().MainConnection);
        }

        public void UnsubscribeConnected()
        {
            // Removing a newly built delegate works because delegate equality compares target and
            // method.
            GetWifiService().Connected -= new EventHandler<ConnectionEventArgs<WifiProfile>>(this.OnWifiConnected);
        }

        private void OnWifiConnected(object sender, ConnectionEventArgs<WifiProfile> args)
        {
            OnWifiConnected(GetWifiService().MainConnection);
        }
        #endregion

        #region helper factories

        protected override IATInitializationHelper CreateInitializationHelper()
        {
            return new InitializationHelper();
        }

        protected override IATDongleInfoHelper CreateDongleInfoHelper()
        {
            return new DongleInfoHelper();
        }

        protected override IATPinHelper CreatePinHelper()
        {
            return new PinHelper();
        }

        protected override IATConnectionHelper CreateConnectionHelper()
        {
            return new ConnectionHelper();
        }

        protected override IATNetworksHelper CreateNetworksHelper()
        {
            return new NetworksHelper();
        }

        protected override INdisApiHelperFactory CreateNdisApiHelperFactory()
        {
            // Virtual adapter use is turned off for this device's NDIS helpers.
            var wtNdisFact =  new NdisApiHelperFactory();
            wtNdisFact.SetUseVirtualAdapter(false);
            return wtNdisFact;
        }

        protected override IATPhonebookHelper CreatePhonebookHelper()
        {
            return new PhonebookHelper();
        }

        protected override IATSmsHelper CreateSmsHelper()
        {
            return new GalvorioSmsService();
        }
        #endregion

        #region port managing

        public override ActionStatus AcquirePort(string defaultPort)
        {
            // Connecting is tried only when the first network card is Wi-Fi device info and its
            // network is not yet connected; otherwise the port is taken over the current link.
            var networkCard = Device.FirstNetworkCard as WifiDeviceInfo;
            if (networkCard != null && networkCard.Network.ConnectionState != ConnectionState.Connected)
            {
                var connectEvt = GetWifiService().ConnectSync(networkCard.Network);
                // Success goes on, Cancelled is handed back to the caller, and any other status is
                // reported as a SerialPortException carrying the requested port.
                switch (connectEvt)
                {
                    case ActionStatus.Success:
                        break;
                    case ActionStatus.Cancelled:
                        return ActionStatus.Cancelled;
                    default:
                        throw new SerialPortException(defaultPort);
                }
                // Waits on the main connection, bounded by the ConnectivityWait setting, before
                // the shared helper talks to the device.
                GetWifiService().WaitForConnectivity(GetWifiService().MainConnection, WebTrotterSettings.Default.ConnectivityWait);
            }

            var helper = MobileApiBase.GetSharedHelper();
            // Requests from the shared helper go through the routing helper's Wi-Fi adapter, so
            // the routing helper must be set first.
            helper.SetCurrentAdapter(GetRoutingHelper().WifiAdapter);
            ClearCache();

            // start monitoring events only now
            this.GetWifiService().Connected += OnWifiConnected;
            this.GetWifiService().Disconnected += OnWifiDisconnected;


            return ActionStatus.Success;
        }

        public override void FreePort()
        {
            // Handlers are detached before the cache is cleared and the adapter reset to null,
            // reversing the order AcquirePort used.
            this.GetWifiService().Connected -= OnWifiConnected;
            this.GetWifiService().Disconnected -= OnWifiDisconnected;

            ClearCache();
            var helper = MobileApiBase.GetSharedHelper();
            helper.SetCurrentAdapter(null);
        }

        private static bool IsSofitConnection(WifiConnection connection)
        {
            // True only for a non-null connection of the Users profile type whose adapter gateway
            // is not claimed by another interface.
            return (connection != null && connection.ProfileType == ProfileType.Users && IsAssociatedWithAdapter(connection.AdapterInfo));
        }

        private static bool IsAssociatedWithAdapter(Adapter adapter)
        {
            // Scans every interface's gateways; a match on the adapter's gateway address under a
            // different interface id returns false at once. True comes back when no other
            // interface has that gateway, including when none has it at all. Example: gateway G
            // only on the adapter's own interface gives true; G also on a second interface gives
            // false.
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                var props = nic.GetIPProperties();
                // Interfaces without IP properties are skipped.
                if (props == null) continue;

                foreach (var gw in props.GatewayAddresses)
                {
                    if (Object.Equals(gw.Address, adapter.GatewayAddress))
                    {
                        // there should be only one interface with this address, this is not the derired interface for our adapter
                        if (adapter.NetworkInterface.Id != nic.Id)
                        { 
                            TraceWriter.WriteFormattedLine(TraceWriterLevel.NoiseWarning, DiagnosticSwitches.SmsTraceSwitch, "{0} still has gateway {1} on adapter {2} '{3}' - ignore '{4}' ",
                                gw.Address, adapter.NetworkInterface.Description, adapter.NetworkInterface.Id,
                                nic.Description, nic.Id);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private void OnWifiConnected(WifiConnection connection)
        {
            if (IsSofitConnection(connection) ==false)
                return;
            
            // Defers the work by the WifiDetectionDelay setting under _wifiRefreshLock; the
            // deferred parameterless overload rereads MainConnection, so the connection is checked
            // again when it runs rather than the one passed in being used.
            GetWifiService().TaskManager.ExecuteLatest(WebTrotterSettings.Default.WifiDetectionDelay, 
                _wifiRefreshLock, 
                new Procedure(OnWifiConnected),
                null,
                null,
                null,
                false);
        }

        private void OnWifiConnected()
        {
            OnSofitWifiConnected(GetWifiService().MainConnection);
        }

        private void OnSofitWifiConnected(WifiConnection connection)
        {
            // Checked again because the main connection may have changed during the delay.
            if (IsSofitConnection(connection) == false)
                return;

            var helper = MobileApiBase.GetSharedHelper();
            var defaultRoute = helper.SetupDefaultRoute(connection.AdapterInfo);
            // The organization steps run only when SetupDefaultRoute reports true and the
            // connection's BSSID maps to an organization id.
            if (defaultRoute)
            {
                var orgId = GetWifiService().OrganizationsIdsHelper.GetOrganizationId(connection.Bssid);
                if (orgId != null)
                {
                    // attempt forcing network detection to Connectivity
                    GetWifiService().OrganizationsIdsHelper.RegisterOrganization(orgId.Value, WebTrotterSettings.Default.DetectionOrganizationName);

                    // refreshing network configuration is required to activate NCSI detection of connectivity
                    GetWifiService().RefreshWifiConfiguration();
                }
            }
        }

        private void OnWifiDisconnected(object sender, EventArgs args)
        {
            // Port closed is signalled only when the first network card is Wi-Fi device info whose
            // network is no longer connected; other disconnections are ignored.
            var networkCard = Device.FirstNetworkCard as WifiDeviceInfo;

            // On Wifi disconnection. Send "Port Closed" event
            if (networkCard != null && networkCard.Network.ConnectionState != ConnectionState.Connected)
                SimExecutor.SignalPortClosed();
        }

        public override void ClearCache()
        {
            // Clears the base caches and then the shared helper's, so both layers are reset
            // together; AcquirePort and FreePort rely on this.
            base.ClearCache();
            var helper = MobileApiBase.GetSharedHelper();
            helper.ClearCache();
        }

        #endregion
    }
}
