using DORLATO.DashBoard.Core.BusinessEntities;


namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Authenticator de base pour la librairie DORLATO.SimEap.AuthLibrary</summary>
	internal abstract partial class AuthenticatorBase
	{
		#region Member fields

		/// <summary>Session d'authentification</summary>
		private AuthSession session;
		#endregion

		#region Constructor

		/// <summary>
		/// Initialise une nouvelle instance de la classe AuthenticatorBase
		/// </summary>
		public AuthenticatorBase()
		{
			// Each authenticator gets its own session at construction, so Session is set before
			// any derived code runs.
			this.Session = new AuthSession();
		}

		#endregion

		#region Methods public

		/// <summary>Lance l'authentification EAP</summary>
		/// <param name="authParams">Paramètres d'authentification</param>
		/// <returns>Informations construites par l'authentificateur</returns>
		public abstract AuthenticationInfo AuthenticateWith(AuthenticationParams authParams);

		#endregion
	}
}
