namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Causes d'échec d'une authentification EAP</summary>
	public enum EapErrorType
	{
		/// <summary>A frame from the server, or its authenticator, is malformed</summary>
		InvalidEapPacket,
		/// <summary>The server refused the SIM because another user holds it</summary>
		SimAlreadyUsedByOthers,
		/// <summary>No authentication server is configured</summary>
		ServerNotConfigured,
		/// <summary>The SIM refused a command or gave no readable answer</summary>
		SimError
	}
}
