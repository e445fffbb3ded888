using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Session, accès à la carte SIM et aux plugins d'un authenticator</summary>
	internal abstract partial class AuthenticatorBase : ICredentialsProvider
	{
		#region Properties

		/// <summary>Session d'authentification</summary>
		public AuthSession Session
		{
			get { return this.session; }
			set { this.session = value; }
		}

		/// <summary>Proxy des commandes de la carte SIM (held by the session, which sends them)</summary>
		public ICommandsProxy CommandsProxy
		{
			get { return this.Session.CommandsProxy; }
			set { this.Session.CommandsProxy = value; }
		}

		/// <summary>Service des plugins chargés</summary>
		public IPluginsService PluginsService { get; set; }

		#endregion

		#region ICredentialsProvider Membres

		/// <summary>Credentials of this authenticator for the given identity</summary>
		public AuthenticationInfo GetCredentials(AuthenticationParams authenticationParams)
		{
			return this.AuthenticateWith(authenticationParams);
		}

		#endregion
	}
}
