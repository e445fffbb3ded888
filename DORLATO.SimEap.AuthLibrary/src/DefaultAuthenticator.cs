using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>
	/// Authentificateur par défaut : a loaded plugin implementing IDashBoardProxy leads a command
	/// exchange with the SIM, then gives the credentials.
	/// </summary>
	internal sealed class DefaultAuthenticator : AuthenticatorBase
	{
		#region Methods public

		/// <summary>Lance l'échange de commandes du proxy avec la carte SIM</summary>
		/// <param name="authParams">Paramètres d'authentification</param>
		/// <returns>The proxy's credentials, or mode None when no proxy plugin is loaded</returns>
		public override AuthenticationInfo AuthenticateWith(AuthenticationParams authParams)
		{
			IDashBoardProxy proxy = this.FindProxy();
			if (proxy == null || this.CommandsProxy == null)
			{
				TraceWriter.WriteLine(TraceSources.Authentication, "VerboseDefaultAuthenticatorNoProxy");
				return new AuthenticationInfo { Mode = AuthenticationMode.None };
			}

			proxy.Initialize(authParams.MacAddress, authParams.PhoneNumber);
			try
			{
				this.CommandsProxy.RunLockedCommandsSet(() =>
				{
					proxy.StartCommands();
					while (proxy.MoveNextCommand())
					{
						proxy.SetResponse(this.CommandsProxy.Execute(proxy.GetCommand()));
					}
					return true;
				});
			}
			finally
			{
				proxy.Stop();
			}

			AuthenticationMode mode;
			string user;
			string password;
			proxy.GetCredentials(out mode, out user, out password);
			return new AuthenticationInfo { Mode = mode, UserName = user, Password = password };
		}

		#endregion

		#region Methods private

		/// <summary>First loaded plugin that is an IDashBoardProxy</summary>
		private IDashBoardProxy FindProxy()
		{
			IDashBoardProxy proxy = null;
			if (this.PluginsService != null)
			{
				this.PluginsService.DoForEachPlugin(plugin =>
				{
					if (proxy == null)
					{
						proxy = plugin as IDashBoardProxy;
					}
				});
			}
			return proxy;
		}

		#endregion
	}
}
