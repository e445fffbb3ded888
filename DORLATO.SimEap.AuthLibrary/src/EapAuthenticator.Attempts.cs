using System;
using System.Collections.Generic;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Tentatives d'authentification et événements de l'authenticator</summary>
	internal sealed partial class EapAuthenticator
	{
		#region Member fields

		/// <summary>Service des plugins</summary>
		private IPluginsService pluginsService;

		#endregion

		#region Events

		/// <summary>Raised before each web request of the hotspot context (a handler may cancel it)</summary>
		public event EventHandler<CancelElementEventArgs<Uri>> Navigating
		{
			add { this.wispr.WebHelper.Navigating += value; this.wispr.WisprService.Navigating += value; }
			remove { this.wispr.WebHelper.Navigating -= value; this.wispr.WisprService.Navigating -= value; }
		}

		/// <summary>Raised when an authenticator gives credentials, before LogIn returns them</summary>
		public event EventHandler<ElementEventArgs<AuthenticationInfo>> Authenticating;

		#endregion

		#region Properties

		/// <summary>Service des plugins, passed to every authenticator (the default one looks for its proxy there)</summary>
		public IPluginsService PluginsService
		{
			get
			{
				return this.pluginsService;
			}
			set
			{
				this.pluginsService = value;
				foreach (var eap in this.eaps)
				{
					eap.PluginsService = value;
				}
			}
		}

		#endregion

		#region Methods public

		/// <summary>Déconnecte l'utilisateur du réseau WiFi de la connexion donnée</summary>
		/// <returns>true, false, or null when log-off is not available</returns>
		public bool? LogOff(WifiConnectionInfo connectionInfo)
		{
			return this.wispr.LogOff(connectionInfo);
		}

		#endregion

		#region Methods private

		/// <summary>
		/// Runs one authenticator; a user name and password (Basic) must then open the hotspot's
		/// portal, while an EAP-SIM acceptance opens it by itself. A result other than None is
		/// announced by Authenticating.
		/// </summary>
		private AuthenticationInfo AuthenticateViaEap(AuthenticatorBase eap, AuthenticationParams authParams)
		{
			AuthenticationInfo authInfo = eap.AuthenticateWith(authParams) ?? new AuthenticationInfo { Mode = AuthenticationMode.None };
			if (authInfo.Mode == AuthenticationMode.Basic && !this.wispr.Login(authParams.ConnectionInfo, authInfo))
			{
				authInfo = new AuthenticationInfo { Mode = AuthenticationMode.None };
			}
			if (authInfo.Mode != AuthenticationMode.None)
			{
				EventHandler<ElementEventArgs<AuthenticationInfo>> handler = this.Authenticating;
				if (handler != null)
				{
					handler(this, new ElementEventArgs<AuthenticationInfo>(authInfo));
				}
			}
			return authInfo;
		}

		/// <summary>Adds an error to the list, which is created at the first error</summary>
		private void AddException(ref IList<Exception> exceptions, Exception exception)
		{
			TraceWriter.WriteException(TraceSources.Authentication, exception);
			if (exceptions == null)
			{
				exceptions = new List<Exception>();
			}
			exceptions.Add(exception);
		}

		#endregion
	}
}
