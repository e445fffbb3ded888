/*
 * Service with an Enabled switch, an Initialize call and the latest known PubUpdateInfo.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IPubUpdaterService : IService
    {
        void Initialize();

        PubUpdateInfo LatestPubInfo { get; }

        bool Enabled { get; set; }
    }
}
