/*
 * Defines the ZTE plugin's AT helper set. ZteAtHelpers starts from the generic AT helpers and sets
 * its name and vendor id from resources. It swaps in ZTE-specific dongle-info, PIN and network
 * helpers and a new NDIS helper factory. Mf626AtHelpers narrows that to one device path and adds
 * the ZTE initialization helper, which waits in its SIM hook. Both constructors only set
 * properties, and the protected factory overrides build the helper objects, a fresh instance on
 * each call.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Zte.Properties;
using DORLATO.Dashboard.Settings.Const;
using System.Security.Permissions;

namespace DORLATO
{
    /// <summary>
    /// <para>ZTE MFxxx API (Mobile device plugin).</para>
    /// </summary>
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    [PermissionSet(SecurityAction.InheritanceDemand, Name = "FullTrust")]
    internal class ZteAtHelpers : GenericATHelpers
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="ZteAtHelpers"/> class.
        /// </summary>
        public ZteAtHelpers()
        {
            // Name is set here but replaced by the MF626 subclass constructor, which runs after
            // this one; VendorId is kept by both.
            Name = Resource.MFXXX_PLUGIN_NAME;
            VendorId = Resource.ZTE_PLUGIN_VENDORID;            
        }

        #endregion

        #region ATDongleApi Members

        /// <summary>
        /// Supported connections.
        /// </summary>
        public override MobileConnectionType SupportedConnections
        {
            // Claims every connection type through the All flag rather than listing them.
            get { return (MobileConnectionType.All); }
        }                

        /// <summary>
        /// Creates the dongle info helper.
        /// </summary>
        /// <returns>Returns the created usb helper.</returns>
        protected override IATDongleInfoHelper CreateDongleInfoHelper()
        {
            // Each factory call builds a new helper, so no helper state is shared between calls.
            return new ZteDongleInfoHelper();
        }

        /// <summary>
        /// Creates the pin helper.
        /// </summary>
        /// <returns>Returns the created pin helper.</returns>
        protected override IATPinHelper CreatePinHelper()
        {
            return new ZtePinHelper();
        }

        /// <summary>
        /// Creates the networks helper.
        /// </summary>
        /// <returns>Returns the created networks helper.</returns>
        protected override IATNetworksHelper CreateNetworksHelper()
        {
            return new ZteNetworksHelper();
        }

        /// <summary>
        /// Creates the NDIS API helper.
        /// </summary>
        /// <returns>Returns the created NDIS API helper.</returns>
        protected override INdisApiHelperFactory CreateNdisApiHelperFactory()
        {
            return new NdisApiHelperFactory();
        }

        #endregion
    }

    /// <summary>
    /// MF626 specific plugin.
    /// </summary>
    internal sealed class Mf626AtHelpers : ZteAtHelpers
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Mf626AtHelpers"/> class.
        /// </summary>
        public Mf626AtHelpers()
        {
            // Binds this plugin to the MF626 device path; ZteAtHelpers itself sets no path.
            DevicePath = DevicesPaths.MF626;
            Name = "ZTE MF626 API";
        }

        #endregion

        #region Base Class Override

        /// <summary>
        /// Creates the initialization helper.
        /// </summary>
        /// <returns>Returns the created init helper.</returns>
        protected override IATInitializationHelper CreateInitializationHelper()
        {
            // Only the MF626 variant swaps in the ZTE initialization helper; ZteAtHelpers keeps
            // whatever the base class creates.
            return new ZteInitializationHelper();
        }

        #endregion
    }
}
