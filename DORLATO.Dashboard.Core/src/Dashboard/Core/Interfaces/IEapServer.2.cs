/*
 * EAP-SIM authentication on a channel from an identity response, giving the user name through out.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IEapServer
    {
        bool Authenticate(byte eapSimChannel, byte[] responseIdentity, AuthenticationParams authInfo, out string userName);
    }
}
