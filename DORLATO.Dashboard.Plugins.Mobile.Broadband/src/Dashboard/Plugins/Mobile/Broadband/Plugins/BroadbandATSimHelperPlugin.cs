using Broadband.Connectivity;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins;
using Adapter = DORLATO.DashBoard.Core.BusinessEntities.Adapter;

namespace DORLATO.Dashboard.Plugins.Mobile.Broadband.Plugins
{
    /// <summary>
    /// Plugin that supplies the SIM helper of the devices the Mobile Broadband API drives: their
    /// PIN goes through MbnPinService, their networks through MbnNetworksService, their messages
    /// through AtSmsService and their data connection through BroadbandService.
    /// </summary>
    public class BroadbandATSimHelperPlugin : AbstractATSimHelperPlugin
    {
        protected override bool IsEnabled
        {
            get { return Properties.GlobalSettings.Default.IsEnabled; }
        }

        protected override IATSimHelper CreateSimHelper()
        {
            return new BroadbandAtHelpers();
        }
    }

    internal sealed class BroadbandAtHelpers : GenericATHelpers
    {
        public BroadbandAtHelpers()
        {
            Name = "Mobile Broadband API";
        }

        public override MobileConnectionType SupportedConnections
        {
            get { return MobileConnectionType.Ndis; }
        }

        /// <summary>
        /// Above the generic helpers for a device whose network adapter is a Mobile Broadband
        /// interface.
        /// </summary>
        public override int? GetSupportMetric(CompositeDevice device)
        {
            Adapter adapter = device == null ? null : device.FirstNetworkAdapter;
            if (adapter == null || !ModemServiceBase.GetSingleton().InterfaceExists(adapter.InterfaceId))
            {
                return null;
            }

            return 3;
        }

        /// <summary>
        /// The device has no AT port: the API reaches it through its interface, which is selected
        /// in place of a port to open.
        /// </summary>
        public override ActionStatus AcquirePort(string portName)
        {
            ModemServiceBase.GetSingleton().SelectInterface(Device.FirstNetworkAdapter.InterfaceId);
            return ActionStatus.Success;
        }

        /// <summary>
        /// No AT packet context: the connection is the API's, made by the NDIS helper.
        /// </summary>
        protected override IATConnectionHelper CreateConnectionHelper()
        {
            return null;
        }

        protected override IATPinHelper CreatePinHelper()
        {
            return new MbnPinService();
        }

        protected override IATNetworksHelper CreateNetworksHelper()
        {
            return new MbnNetworksService();
        }

        /// <summary>
        /// No AT port, so no AT phone book.
        /// </summary>
        protected override IATPhonebookHelper CreatePhonebookHelper()
        {
            return null;
        }

        protected override IATSmsHelper CreateSmsHelper()
        {
            return new AtSmsService();
        }

        protected override INdisApiHelperFactory CreateNdisApiHelperFactory()
        {
            return new BroadbandServiceFactory();
        }
    }

    internal sealed class BroadbandServiceFactory : INdisApiHelperFactory
    {
        public INdisApiHelper CreateNdisApiHelper(DeviceInfo device, Adapter adapter)
        {
            var service = new BroadbandService { Device = device };
            service.SetAdapter(adapter);
            return service;
        }
    }
}
