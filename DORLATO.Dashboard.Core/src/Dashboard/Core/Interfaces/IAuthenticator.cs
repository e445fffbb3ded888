/*
 * Logs in and off; LogOff returns bool?, so callers must handle true, false and null.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IAuthenticator
    {
        IWebHelper WebHelper { get; }

        ICommandsProxy CommandsProxy { get; set; }

        AuthenticationInfo LogIn(AuthenticationParams authenticationParams);

        bool? LogOff();
    }
}
