/*
 * Gets AuthenticationInfo for given AuthenticationParams, with a settable ICommandsProxy like the
 * one IAuthenticator holds.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICredentialsProvider
    {
        ICommandsProxy CommandsProxy { get; set; }
        AuthenticationInfo GetCredentials(AuthenticationParams authenticationParams);
    }
}
