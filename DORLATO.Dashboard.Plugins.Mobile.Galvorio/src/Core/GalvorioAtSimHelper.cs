using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;

namespace Core
{
    /// <summary>
    /// Base of the SIM helpers of the router (over Wi-Fi, over its network port, over its
    /// interactive port): the generic AT helpers of a device of the router's vendor, which a
    /// subclass fills with the helpers that talk to the router's web API.
    /// </summary>
    internal abstract class GalvorioAtSimHelper : GenericATHelpers
    {
        protected GalvorioAtSimHelper()
        {
            VendorId = "12D1";
        }

        /// <summary>
        /// The product identifiers of the devices this helper drives; none for any product.
        /// </summary>
        public string[] ProductIds { get; protected set; }

        /// <summary>
        /// The router's metric for a device of one of the products that holds a network card this
        /// helper drives; the unknown-device metric for any other.
        /// </summary>
        public override int? GetSupportMetric(CompositeDevice device)
        {
            if (device != null && IsSupportedProduct(device.ProductId) && IsValidNdisDongle(device))
            {
                return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.Metrics.Default.WebTrotter;
            }
            return DORLATO.Dashboard.Plugins.Mobile.Galvorio.Properties.Metrics.Default.UnknownDevice;
        }

        /// <summary>
        /// Whether the device's network card is one that this helper drives.
        /// </summary>
        protected virtual bool IsValidNdisDongle(CompositeDevice devInfo)
        {
            return devInfo.FirstNetworkCard != null;
        }

        private bool IsSupportedProduct(string productId)
        {
            return ProductIds == null || Array.Exists(ProductIds, id => string.Equals(id, productId, StringComparison.OrdinalIgnoreCase));
        }
    }
}
