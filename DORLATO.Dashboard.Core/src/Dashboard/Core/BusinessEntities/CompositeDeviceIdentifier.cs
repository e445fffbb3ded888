namespace DORLATO.DashBoard.Core.BusinessEntities
{
    using System;
    using System.Xml.Serialization;
    using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;

    /// <summary>
    /// Provides general information about composite device.
    /// </summary>
    [Serializable]
    public class CompositeDeviceIdentifier : ICompositeDeviceIdentifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeDeviceIdentifier"/> class.
        /// </summary>
        public CompositeDeviceIdentifier()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeDeviceIdentifier"/> class.
        /// </summary>
        /// <param name="cDevice">The composite device.</param>
        public CompositeDeviceIdentifier(CompositeDevice cDevice)
        {
            // Only path, vendor and product ids are copied; the identifier keeps no reference to
            // the device object.
            DevicePath = cDevice.DevicePath;
            VendorId = cDevice.VendorId;
            ProductId = cDevice.ProductId;
        }

        /// <summary>
        /// Gets or sets device path.
        /// </summary>
        /// <value>Path to device.</value>
        public string DevicePath { get; set; }

        /// <summary>
        /// Gets or sets device's vendor id.
        /// </summary>
        /// <value>Devices vendor id.</value>
        public string VendorId { get; set; }

        /// <summary>
        /// Gets or sets devices product id.
        /// </summary>
        /// <value>Devices product id.</value>
        public string ProductId { get; set; }

        /// <summary>
        /// Determines whether specified objects are equal.
        /// </summary>
        /// <param name="device1">Device to match.</param>
        /// <param name="device2">Device to match.</param>
        /// <param name="includePath">Indicates wheter device paths are included in checkng.</param>
        /// <returns>True if objects are equal.</returns>
        public static bool AreEqual(ICompositeDeviceIdentifier device1, ICompositeDeviceIdentifier device2, bool includePath)
        {
            // Two nulls count as equal; a single null never does.
            if (device1 == null && device2 == null)
            {
                return true;
            }

            // Vendor and product ids are compared with ordinal string equality, so case
            // differences make devices unequal.
            bool equal = device1 != null && device2 != null && device1.VendorId == device2.VendorId && device1.ProductId == device2.ProductId;
            if (equal)
            {
                // With includePath false, two devices of the same model on different ports count
                // as equal.
                if (includePath)
                {
                    equal &= device1.DevicePath == device2.DevicePath;
                }
            }

            return equal;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Equality always includes the path, so it agrees with GetHashCode, which hashes only
            // the path.
            return AreEqual(this, obj as ICompositeDeviceIdentifier, true);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing only the path keeps equal objects on equal hashes, since Equals requires
            // matching paths.
            return DevicePath == null ? 0 : DevicePath.GetHashCode();
        }
    }
}
