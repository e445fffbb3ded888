/*
 * Plugs the Gobi 2K SIM helper into the generic AT SIM plugin base, supplying its enabled flag
 * from global settings and a GobiATHelper as its SIM helper.
 */
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Core.Extensions;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Plugins.Mobile.Generic.Plugins;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;

namespace DORLATO.Dashboard.Plugins.Mobile.Gobi2K.Plugins
{
	public class Gobi2KATSimHelperPlugin : AbstractATSimHelperPlugin
	{
	 	#region constructors

		public Gobi2KATSimHelperPlugin()
		{
		}		
		#endregion

		#region properties
		protected override bool IsEnabled
		{
			get { return Properties.GlobalSettings.Default.IsEnabled; }
		}

		#endregion

		#region methods
		protected override IATSimHelper CreateSimHelper()
		{	
			// Each call builds a new helper, but the NDIS interop it uses is the single static one
			// created in GobiATHelper's static constructor.
			GobiATHelper lATSimHelper = new GobiATHelper();
			return lATSimHelper;
		}		
		#endregion
	}
}
