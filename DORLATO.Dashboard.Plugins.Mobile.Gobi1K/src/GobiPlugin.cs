using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Plugins.Mobile.Gobi2K.Properties;
using DeviceType = DORLATO.DashBoard.Core.BusinessEntities.DeviceType;

namespace DORLATO
{
    #region Code

    /// <summary>
    /// The Gobi AT commands helpers
    /// </summary>
    internal sealed partial class GobiPlugin : GenericATHelpers
    {
        /// <summary>
        /// Static, so every plugin instance, and every factory it creates, shares one NDIS interop
        /// adapter.
        /// </summary>
        private static readonly NdisInteropHelper NdisInteropHelperWwan = new NdisInteropHelper { NdisInterop = new NdisInteropAdapter() };

        /// <summary>
        /// Initializes a new instance of the <see cref="GobiPlugin"/> class.
        /// </summary>
        public GobiPlugin()
        {
            Name = "GobiATDevice";
        }

        /// <summary>
        /// Gets the supported connection types
        /// </summary>
        public override MobileConnectionType SupportedConnections
        {
            get { return MobileConnectionType.WWAN; }
        }

        /// <summary>
        /// Gets the supported com ports.
        /// </summary>
        /// <value>The com ports type.</value>
        public override DeviceType ComPortsType
        {
            get { return DeviceType.Gobi; }
        }

        /// <summary>
        /// Creates the ndis api helperfactory.
        /// </summary>
        /// <returns>An INdisApiHelperFactory.</returns>
        protected override INdisApiHelperFactory CreateNdisApiHelperFactory()
        {
            return new GobiNdisApiHelperFactory { NdisInteropHelper = NdisInteropHelperWwan };
        }

        /// <summary>
        /// Gets the support metric if available
        /// </summary>
        /// <param name="device">the device</param>
        /// <returns>an int</returns>
        public override int? GetSupportMetric(CompositeDevice device)
        {
            // Matching devices get the configured Gobi priority, which is 40 unless the setting is
            // changed. Anything else gets whatever the base ranking returns.
            if (IsValidDevice(device))
            {
                return Metrics.Default.GobiDevice;
            }

            return base.GetSupportMetric(device);
        }

        /// <summary>
        /// Raises the Started events.
        /// </summary>
        protected override void OnStarted()
        {
            base.OnStarted();
            // Callbacks are wired only after the base start completes. OnStopped removes them
            // before the base stops, so notifications are registered only while the base is
            // running.
            InitializeGobiDeviceCallbacks();
        }

        /// <summary>
        /// Raises the Stopped events.
        /// </summary>
        protected override void OnStopped()
        {
            // Reverse of OnStarted: unregister first, then stop the base.
            UnregisterGobiDeviceCallbacks();

            base.OnStopped();
        }

    }

    #endregion
}
