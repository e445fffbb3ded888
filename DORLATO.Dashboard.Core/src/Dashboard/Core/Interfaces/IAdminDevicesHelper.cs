/*
 * Holds one call, RescanPlugAndPlayDevices, which IDevicesHelper inherits.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdminDevicesHelper
    {
        bool RescanPlugAndPlayDevices();
    }
}
