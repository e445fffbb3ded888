/*
 * Identifies a composite device by a device path plus product and vendor ids, all read-only
 * strings.
 */
namespace DORLATO.DashBoard.Core.BusinessEntities
{
    public interface ICompositeDeviceIdentifier
    {
        string DevicePath { get; }

        string ProductId { get; }

        string VendorId { get; }
    }
}
