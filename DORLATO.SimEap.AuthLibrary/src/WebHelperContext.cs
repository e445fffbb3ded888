using DORLATO.DashBoard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;


namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Contexte d'accès web pour le portail WiFi</summary>
	internal sealed partial class WebHelperContext
	{
		#region Member fields

		/// <summary>Accès aux composants web</summary>
		private IWebHelper webHelper;

		/// <summary>Adresse de déconnexion</summary>
		private string logoffAdress;

		/// <summary>Options de communication web</summary>
		private WebRequestOptions options;
		#endregion

		#region Constructor & destructor

		/// <summary>Initialise une nouvelle instance de la classe WebHelperContext</summary>
		public WebHelperContext()
		{
			// Read once at construction. Later changes to the setting are not seen by this
			// instance.
			this.logoffAdress = Properties.Settings.Default.WisprLogOff;

			// Obtained from the shared factory rather than created here, so the concrete helper
			// depends on the factory.
			this.WebHelper = Factory.Instance.Helpers.CreateWebHelper();
			this.options = new WebRequestOptions();
		}
		#endregion
	}
}
