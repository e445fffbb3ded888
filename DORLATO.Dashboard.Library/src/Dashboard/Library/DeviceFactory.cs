using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Builds composite devices.
    /// </summary>
    internal static class DeviceFactory
    {
        /// <summary>
        /// A device with the identity and description of the given one and no parts: the parts
        /// are added by the caller.
        /// </summary>
        public static CompositeDevice ToCompositeDevice(CompositeDevice device)
        {
            return new CompositeDevice
                       {
                           Id = device.Id,
                           DeviceId = device.DeviceId,
                           FunctionalId = device.FunctionalId,
                           DevicePath = device.DevicePath,
                           VendorId = device.VendorId,
                           ProductId = device.ProductId,
                           Description = device.Description,
                           Manufacturer = device.Manufacturer,
                           IsVirtual = device.IsVirtual,
                           InteractivePortDisabled = device.InteractivePortDisabled
                       };
        }
    }
}
