/*
 * Service reporting Wi-Fi readiness, whether a patch is needed and the patch URL, along with its
 * Wi-Fi helper.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IPrerequistesService : IService
    {
        void Initialize();

        IWifiHelper WifiHelper { get; }

        bool IsWifiReady { get; }

        bool WifiNeedsPatch { get; }

        string WifiPatchUrl { get; }
    }
}
