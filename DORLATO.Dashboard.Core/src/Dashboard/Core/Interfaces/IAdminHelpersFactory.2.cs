/*
 * Creates the administrative routing and process helpers.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IAdminHelpersFactory
    {
        IAdminRoutingHelper CreateAdminRoutingHelper();

        IAdminProcessHelper CreateAdminProcessHelper();
    }
}
