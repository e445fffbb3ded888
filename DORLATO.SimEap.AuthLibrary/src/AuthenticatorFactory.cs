using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Fabrique des authentificateurs de la librairie (Factory.Instance.Authenticator)</summary>
	public sealed class AuthenticatorFactory : IAuthenticatorFactory
	{
		/// <summary>New authenticator: EAP first when enabled, then the default one</summary>
		public IAuthenticator CreateAuthenticator()
		{
			return new EapAuthenticator();
		}

		/// <summary>Credentials provider of a mode: EapSim by the SIM's EAP exchange, Basic by the default authenticator</summary>
		/// <returns>The provider, or null for a mode that yields no credentials</returns>
		public ICredentialsProvider CreateCredentialsProvider(AuthenticationMode authenticationMode)
		{
			switch (authenticationMode)
			{
				case AuthenticationMode.EapSim:
					return new EapEnabledAuthenticator();
				case AuthenticationMode.Basic:
					return new DefaultAuthenticator();
				default:
					return null;
			}
		}
	}
}
