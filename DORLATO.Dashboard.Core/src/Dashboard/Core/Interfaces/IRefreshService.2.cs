/*
 * Service with a normal Refresh and a RefreshImmediatly variant.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IRefreshService : IService
    {
        void Refresh();

        void RefreshImmediatly();
    }
}
