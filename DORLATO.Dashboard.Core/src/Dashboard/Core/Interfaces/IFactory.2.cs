/*
 * Gathers the helper, admin, client, library, authenticator and single-instance factories with a
 * configuration path, all settable.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IFactory
    {
        IHelpersFactory Helpers { get; set; }

        IAdminHelpersFactory AdminHelpers { get; set; }

        IClientFactory Client { get; set; }

        ILibraryFactory Library { get; set; }

        IAuthenticatorFactory Authenticator { get; set; }

        ISingleInstanceFactory SingleInstance { get; set; }

		string ConfigurationPath { get; set; }
    }
}
