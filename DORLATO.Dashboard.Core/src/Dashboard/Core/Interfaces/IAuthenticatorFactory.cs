/*
 * Creates IAuthenticator instances.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IAuthenticatorFactory
    {
        IAuthenticator CreateAuthenticator();
    }
}
