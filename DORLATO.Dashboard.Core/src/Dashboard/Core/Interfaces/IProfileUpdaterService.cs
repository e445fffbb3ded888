using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Fetches the user profile (account and consumption) of the current SIM; RefreshImmediatly
    /// asks for it at once.
    /// </summary>
    public interface IProfileUpdaterService : IUpdaterService<UserProfileUpdateInfo>, IRefreshService, IService
    {
    }
}
