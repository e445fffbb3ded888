using System;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Requêtes web vers le portail WiFi</summary>
	internal sealed partial class WebHelperContext
	{
		#region Constants

		/// <summary>Element of the WISPr page that a portal puts in place of the page asked for</summary>
		private const string WisprGatewayElement = "WISPAccessGatewayParam";

		#endregion

		#region Member fields

		/// <summary>WISPr clients of the hotspots (plug-ins of the WisprClients group)</summary>
		private IWisprService wisprService;

		#endregion

		#region Properties

		/// <summary>The WISPr clients, the one that fits a Wi-Fi connection answering for it (created at first use)</summary>
		public IWisprService WisprService
		{
			get { return this.wisprService ?? (this.wisprService = Factory.Instance.Library.CreateWisprService()); }
		}

		/// <summary>Accès aux composants web</summary>
		public IWebHelper WebHelper
		{
			get { return this.webHelper; }
			private set { this.webHelper = value; }
		}

		/// <summary>
		/// true when the test page comes back as itself, false when a portal answers in its place
		/// or the request fails, null when no test page is configured.
		/// </summary>
		public bool? HasInternet
		{
			get
			{
				string url = Properties.Settings.Default.WisprTestUrl;
				if (String.IsNullOrEmpty(url))
				{
					return null;
				}
				try
				{
					string page = this.WebHelper.DownloadData(url, this.options);
					return page != null && page.IndexOf(WisprGatewayElement, StringComparison.Ordinal) < 0;
				}
				catch (Exception exception)
				{
					TraceWriter.WriteException(TraceSources.Authentication, exception);
					return false;
				}
			}
		}

		#endregion

		#region Methods public

		/// <summary>
		/// Logs in to the portal of the connection's hotspot with the credentials, through the WISPr
		/// client that fits the connection.
		/// </summary>
		/// <returns>true when the portal lets the user through (already, or after the login)</returns>
		public bool Login(WifiConnectionInfo connectionInfo, AuthenticationInfo authInfo)
		{
			string page;
			if (this.WisprService.CanAccessInternet(connectionInfo, out page))
			{
				return true;
			}
			return this.WisprService.Login(connectionInfo, authInfo, page);
		}

		/// <summary>Logs off through the WISPr client of the connection, else by the log-off address</summary>
		public bool? LogOff(WifiConnectionInfo connectionInfo)
		{
			return this.WisprService.LogOff(connectionInfo) ?? this.LogOff();
		}

		/// <summary>Déconnecte l'utilisateur du portail par son adresse de déconnexion</summary>
		/// <returns>true when the portal answered, false when the request failed, null without a log-off address</returns>
		public bool? LogOff()
		{
			if (String.IsNullOrEmpty(this.logoffAdress))
			{
				return null;
			}
			try
			{
				return this.WebHelper.DownloadData(this.logoffAdress, this.options) != null;
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceSources.Authentication, exception);
				return false;
			}
		}

		#endregion
	}
}
