using System;
using System.Collections.Generic;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;


namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Implémente un authenticator pour EAP sur radius non embarqué (SIM-EAP)</summary>
	internal sealed partial class EapAuthenticator : IAuthenticator
	{
		#region Member fields

		/// <summary>Instance de proxy de commande pour la connexion au serveur EAP embarqué</summary>
		private ICommandsProxy proxy;

		/// <summary>Authentificateur pour le portail WiFi</summary>
		private WebHelperContext wispr;

		/// <summary>Connexion EAP pour l'authentification sur le réseau WiFi</summary>
		private System.Collections.Generic.IList<AuthenticatorBase> eaps;
		#endregion

		#region Constructor & destructor

		/// <summary>Initialise une nouvelle instance de la classe EapAuthenticator</summary>
		public EapAuthenticator()
		{
			this.wispr = new WebHelperContext();
			this.eaps = new List<AuthenticatorBase>();
			// The order sets the attempt order: the configured EAP authenticator first, when
			// enabled, and DefaultAuthenticator always last.
			if (Properties.Settings.Default.EapEnabled) this.eaps.Add(new EapEnabledAuthenticator());
			this.eaps.Add(new DefaultAuthenticator());
		}
		#endregion

		#region IAuthenticator Membres

		/// <summary>Renvoi l'interface helper pour la connexion web (WebHelper)</summary>
		public IWebHelper WebHelper { get { return this.wispr.WebHelper; } }

		/// <summary>Renvoi ou défini l'interface helper pour la connexion Radius (PROXY vers le server embarqué)</summary>
		public ICommandsProxy CommandsProxy
		{
			set
			{
				this.proxy = value;
				// The list is fixed at construction, so every authenticator receives the proxy
				// assigned here.
				foreach (var eap in this.eaps)
				{
					eap.CommandsProxy = value;
				}
			}
			get
			{
				return proxy as ICommandsProxy;
			}
		}

		/// <summary>Authentifie un utilisateur sur le réseau WiFi</summary>
		/// <param name="authParams">Paramètres d'authentification (nom d'utilisateur, mot de passe, d'identifiant IMSI et MAC)</param>
		/// <returns>Informations construites par l'authentificateur (nom d'utilisateur et mot de passe)</returns>
		public AuthenticationInfo LogIn(AuthenticationParams authParams)
		{
			IList<Exception> exceptions = null;
			// Returns before any attempt or trace, and Exceptions is not set on this shared
			// result.
			if (this.wispr.HasInternet == true) return AuthenticationInfo.AlreadyConnected;

			AuthenticationInfo authInfo = null;
			try
			{
				TraceWriter.WriteLine(TraceSources.Authentication, "VerboseDorlatoSimEapAuthenticatorLoginIn");
				// Mode None marks "no success". It is the result when the list yields nothing
				// better.
				authInfo = new AuthenticationInfo { Mode = AuthenticationMode.None };

				foreach (AuthenticatorBase eap in this.eaps)
				{
					try
					{
						authInfo = this.AuthenticateViaEap(eap, authParams);
						// The first authenticator that returns a mode other than None wins, and
						// the later ones are not tried.
						if (authInfo.Mode != AuthenticationMode.None)
						{
							string message = String.Format("Authentication succeeded (mode: {0}, user: {1})", authInfo.Mode, authInfo.UserName);
							TraceWriter.WriteLine(TraceSources.Authentication, message);
							return authInfo;
						}
					}
					catch (System.Threading.ThreadAbortException)
					{
						// Rethrown before the generic handler so a thread abort is never collected
						// as an ordinary error.
						throw;
					}
					catch (EapException exception)
					{
						this.AddException(ref exceptions, exception);
						// An EapException that allows no more attempts skips the remaining
						// authenticators. Any other error moves on to the next one.
						if (exception.NoMoreAttempt == true) break;
					}
					catch (Exception exception)
					{
						this.AddException(ref exceptions, exception);
					}
				}
				// When every authenticator fails, this is the result of the last one that
				// returned.
				return authInfo;
			}
			finally
			{
				// Attaches the collected errors to whatever is returned, including a success. The
				// value stays null when nothing was thrown.
				authInfo.Exceptions = exceptions;
				TraceWriter.WriteLine(TraceSources.Authentication, "VerboseDorlatoSimEapAuthenticatorDone");
			}
		}

		/// <summary>Déconnecte un utilisateur du réseau WiFi</summary>
		/// <returns>
		/// Renvoi true si l'utilisateur était bien authentifié par le WiFi ou false s'il ne l'était pas.
		/// Renvoi null si l'information de connexion n'est pas disponible
		/// </returns>
		public System.Nullable<bool> LogOff()
		{
			return this.wispr.LogOff();
		}

		#endregion
	}
}
