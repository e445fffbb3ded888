/*
 * Declares one Authenticate call that returns a bool and hands back a user name through an out
 * parameter.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using BusinessEntities;
    using DORLATO.DashBoard.Core.BusinessEntities;

    public interface IEapServer
    {
        bool Authenticate(byte eapSimChannel, byte[] responseIdentity, AuthenticationParams authInfo, out string userName);
    }
}
