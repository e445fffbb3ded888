using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Authentification EAP : la carte SIM répond au serveur d'authentification</summary>
	internal sealed partial class EapEnabledAuthenticator
	{
		#region Methods public

		/// <summary>
		/// Opens the SIM's EAP application, takes its identity and relays the server's requests to
		/// it until the server accepts or refuses. The SIM commands run as one locked group, so no
		/// other command reaches the SIM during the exchange.
		/// </summary>
		/// <param name="authParams">Paramètres d'authentification</param>
		/// <returns>Mode EapSim with the user name given by the server, or mode None</returns>
		public override AuthenticationInfo AuthenticateWith(AuthenticationParams authParams)
		{
			if (this.CommandsProxy == null)
			{
				throw new EapException(EapErrorType.SimError, string.Format(ExceptionMessages.GetSimError(), "no SIM access"));
			}

			byte[] applicationId = Utils.FromHex(Properties.Settings.Default.SimApplicationId);
			return this.CommandsProxy.RunLockedCommandsSet(() =>
			{
				byte channel = this.Session.OpenChannel(applicationId);
				try
				{
					byte[] identity = this.Session.GetEapIdentity(channel);
					using (EapServerClient server = new EapServerClient())
					{
						server.SetSession(this.Session);
						string message;
						if (server.Authenticate(channel, identity, authParams, out message))
						{
							return new AuthenticationInfo { Mode = AuthenticationMode.EapSim, UserName = message };
						}
						return new AuthenticationInfo { Mode = AuthenticationMode.None };
					}
				}
				finally
				{
					this.Session.CloseChannel(channel);
				}
			});
		}

		#endregion
	}
}
