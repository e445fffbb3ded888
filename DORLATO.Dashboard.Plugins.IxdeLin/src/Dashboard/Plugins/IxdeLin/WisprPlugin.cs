/*
 * Registers a WisprClient in the Wispr clients plugin group. The plugin is enabled by the
 * IsEnabled setting. It creates its client in Initialize and does nothing when started, suspended
 * or stopped.
 */
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Library;

using DORLATO.Dashboard.Plugins.IxdeLin.Properties;

namespace DORLATO.Dashboard.Plugins.IxdeLin
{
	public class WisprPlugin : Plugin
	{
		public WisprPlugin()
		{
			this.GroupName = Settings.ApplicationScope.PluginsGroups.Default.WisprClients;
		}

		public override string FriendlyName
		{
			get { return "Wispr"; }
		}

		protected override bool IsEnabled
		{
			get { return ClientSettings.Default.IsEnabled; }
		}

		public override void Initialize()
		{
			this.Extension = new WisprClient();
		}

		protected override void OnPluginStarted()
		{
			return;
		}

		protected override void OnPluginSuspended()
		{
			return;
		}

		protected override void OnPluginStopped()
		{
			return;
		}
	}
}
