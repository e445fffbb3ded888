/*
 * Factory for the admin-side helpers: two kinds of routing helper, main routes, adapters,
 * processes, files and devices, each from its own method.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAdminHelpersFactory
    {
        IAdminRoutingHelper CreateAdminRoutingHelper();
        IAdminRoutingHelper2 CreateAdminRoutingHelper2();
        IMainRoutesHelper CreateAdminMainRoutesHelper();
        IAdminAdaptersHelper CreateAdminAdaptersHelper();
        IAdminProcessHelper CreateAdminProcessHelper();

        IFilesHelper CreateAdminFilesHelper();

        IAdminDevicesHelper CreateAdminDevicesHelper();
    }
}
