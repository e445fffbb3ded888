namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Authentificateur EAP activé par la configuration</summary>
	internal sealed partial class EapEnabledAuthenticator : AuthenticatorBase
	{
		#region Constructor & destructor

		/// <summary>Initialise une nouvelle instance de la classe EapEnabledAuthenticator</summary>
		public EapEnabledAuthenticator()
		{
		}
		#endregion
	}
}
