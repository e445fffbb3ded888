/*
 * Builds an NDIS API helper for a given device and adapter; ILibraryFactory.CreateNdisService
 * takes this factory.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;
    using DORLATO.DashBoard.Core.BusinessEntities;
    using DeviceInfo = DORLATO.Dashboard.Core.BusinessEntities.DeviceInfo;

    public interface INdisApiHelperFactory
    {
        INdisApiHelper CreateNdisApiHelper(DeviceInfo device, Adapter adapter);
    }
}
