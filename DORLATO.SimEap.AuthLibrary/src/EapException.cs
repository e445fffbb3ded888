using System;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Erreur d'authentification EAP</summary>
	[Serializable]
	public class EapException : Exception
	{
		/// <summary>Initialise une nouvelle instance de la classe EapException</summary>
		/// <param name="errorType">Cause de l'erreur</param>
		/// <param name="message">Message de l'erreur</param>
		/// <param name="noMoreAttempt">true when no other authenticator may be tried after this error</param>
		public EapException(EapErrorType errorType, string message, bool noMoreAttempt = false)
			: base(message)
		{
			this.ErrorType = errorType;
			this.NoMoreAttempt = noMoreAttempt;
		}

		/// <summary>Cause de l'erreur</summary>
		public EapErrorType ErrorType { get; private set; }

		/// <summary>true when the authenticators that follow must not be tried</summary>
		public bool NoMoreAttempt { get; private set; }
	}
}
