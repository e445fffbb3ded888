/*
 * Read-only settings for launching VPN clients. They cover credential-remembering options and
 * password rules, console and interactive client paths with their exit handling, and a live realm
 * lookup given by a URL, post data, a capture regex and a fallback.
 */
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities
{
    public interface IVpnLaunchSettings
    {
        bool CanRememberCredentials { get; }
        bool CanRememberPassword { get; }

        bool ShouldRememberUsername { get; }

        string CredentialsFile { get; }
        PasswordRules PasswordRules { get; }

        string ConsoleClient { get; }
        ProcessExitInfo ConsoleConnectionExitInfo { get; }
        ProcessExitInfo ConsoleDisconnectionExitInfo { get; }


        string InteractiveClient { get; }
        ProcessExitInfo InteractiveConnectionExitInfo { get; }

        string LiveRealmUrl { get; }
        string LiveRealmPostData { get; }

        string LiveRealmCaptureRegex { get; }

        string LiveRealmFallback { get; }
    }
}
