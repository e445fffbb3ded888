/*
 * Contracts for logging in and off. An authenticator with a settable command proxy and plug-in
 * service raises Navigating with a Uri and Authenticating. A factory makes authenticators, and
 * credential providers per authentication mode.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAuthenticator
    {
        ICommandsProxy CommandsProxy { get; set; }
        IPluginsService PluginsService { get; set; }

        event EventHandler<CancelElementEventArgs<Uri>> Navigating;

        event EventHandler<ElementEventArgs<AuthenticationInfo>> Authenticating;

        AuthenticationInfo LogIn(AuthenticationParams authenticationParams);
        /// <summary>
        /// LogOff returns a nullable bool, so callers handle a third outcome, null.
        /// </summary>
        bool? LogOff(WifiConnectionInfo connectionInfo);
    }

    public interface IAuthenticatorFactory
    {
        IAuthenticator CreateAuthenticator();
        ICredentialsProvider CreateCredentialsProvider(AuthenticationMode authenticationMode);
    }
}
