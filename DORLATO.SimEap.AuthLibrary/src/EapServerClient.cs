using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;


namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Implémente un client EAP (Extensible Authentication Protocol) pour les authentifications WiFi (IEEE 802.1x)</summary>
	internal sealed partial class EapServerClient : IEapServer, IDisposable
	{
		#region Member fields

		/// <summary>Interface réseau client pour la connexion au serveur d'authentification</summary>
		private TcpClient client;

		/// <summary>Flux de données réseau</summary>
		private Stream stream;

		/// <summary>Session d'authentification</summary>
		private AuthSession session;

		#endregion

		#region Constructor & destructor

		/// <summary>
		/// Initialise une nouvelle instance de la classe EapServerClient
		/// </summary>
		public EapServerClient()
		{
		}

		/// <summary>
		/// Finalise une instance de la classe EapServerClient.
		/// </summary>
		~EapServerClient()
		{
			// Runs Dispose, which closes the connection, when a caller never disposed the client.
			this.Dispose();
		}

		#endregion

		#region Authentication methods

		/// <summary>
		/// Authentifie un utilisateur sur le réseau WiFi par EAP
		/// </summary>
		/// <param name="identifier">Identifieur TLV du message Access-Request (1 octet)</param>
		/// <param name="iv">Challenge du Authenticator du message Access-Request</param>
		/// <param name="authParams">Paramètres d'authentification (contiennent l'identité de l'utilisateur, l'adresse MAC de sa carte WiFi et sa carte SIM)</param>
		/// <param name="message">Message renvoyé par le serveur d'authentification</param>
		/// <returns>true si l'authentification a réussie, false sinon</returns>
		public bool Authenticate(byte identifier, byte[] iv, AuthenticationParams authParams, out string message)
		{
			// Built from the first iv only and reused unchanged on every round of the loop below.
			Byte[] challengeBuffer = PayloadCodec.ConvertToStandardOrder(iv);

			TraceWriter.WriteLine(TraceSources.Authentication, "VerboseEapClientIv" + Encoding.ASCII.GetString(challengeBuffer));
			message = null;

			this.OpenConnection();

			EapFrame ppi;
			do
			{
				// TryGetValue sets iv to null when a reply has no State attribute, so the next
				// challenge round stops here with false.
				if (iv == null)
					return false;

				ppi = this.GetEapPacket(challengeBuffer, iv, authParams.MacAddress);
				// A State attribute replaces iv with the value the session derives from it, and
				// that value is sent in the next round.
				if (ppi.GetAttributes().TryGetValue(AttributeTypes.GetState(), out iv))
				{
					iv = this.GetSession().SetChallengeEapIdentity(identifier, iv);
				}

				// On success the message is the User-Name attribute, or a fallback text carrying
				// the IMSI when that attribute is absent.
				if (ppi.GetCode() == AuthStatusCodes.GetSuccessCode())
				{
					byte[] eapMessage;
					if (ppi.GetAttributes().TryGetValue(AttributeTypes.GetUserName(), out eapMessage))
						message = Encoding.ASCII.GetString(eapMessage);
					else
						message = "2_!D:User ID not found in PPI; SimId:" + authParams.Imsi;

					// The validity date is appended at most once, and only when the reply carries
					// the vendor attribute.
					if (!message.Contains(" | Validity date max :") && ppi.GetVendorAttributes().TryGetValue(AttributeTypes.GetValidityDate(), out eapMessage))
					{
						message = String.Format("{0} | Validity date max :{1}", message, Encoding.ASCII.GetString(eapMessage));
					}

					TraceWriter.WriteLine(TraceSources.Authentication, "VerboseEapClientSuccess" + message);
					return true;
				}

				if (ppi.GetCode() == AuthStatusCodes.GetFailureCode())
				{
					TraceWriter.WriteLine(TraceSources.Authentication, "VerboseEapClientFailure");

					byte[] eapMessage;
					// Reply-Message is checked before Notification, so it decides the exception
					// when both are present.
					if (ppi.GetAttributes().TryGetValue(AttributeTypes.GetReplyMessage(), out eapMessage))
					{
						throw new EapException(EapErrorType.SimAlreadyUsedByOthers, ExceptionMessages.GetSimAlreadyUsedByOthers(), true);
					}
					if (ppi.GetAttributes().TryGetValue(AttributeTypes.GetNotification(), out eapMessage))
					{
						throw new EapException(EapErrorType.SimAlreadyUsedByOthers, ExceptionMessages.GetSimAlreadyUsedByOthers());
					}
					// A failure reply with neither attribute returns false instead of throwing.
					return false;
				}
			}
			while (ppi.GetCode() == AuthStatusCodes.GetChallengeCode());

			// Any code other than success, failure or challenge ends the loop here.
			throw new EapException(EapErrorType.InvalidEapPacket, ExceptionMessages.GetInvalidEapPacket());
		}

		/// <summary>
		/// Finaliser la déconnexion avec un serveur d'authentification EAP (déconnexion de TcpConnexion)
		/// </summary>
		public void Dispose()
		{
			this.CloseConnection();
		}

		#endregion
	}
}
