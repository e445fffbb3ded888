using System.CodeDom.Compiler;
using System.Configuration;
using System.Diagnostics;

namespace DORLATO.Dashboard.Plugins.Usage.Properties
{
	[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
	internal sealed class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = (Settings)SettingsBase.Synchronized(new Settings());

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("<panels:PaddedStackPanel xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"\r\n  xmlns:panels=\"clr-namespace:DORLATO.Dashboard.CoreUI.Panels;assembly=DORLATO.Dashboard.CoreUI\"\r\n  xmlns:x=\"http://schemas.microsoft.com/winfx/2006/xaml\"\r\n  xmlns:cmds=\"clr-namespace:DORLATO.Dashboard.ClientCommands;assembly=DORLATO.Dashboard.ClientCommands\"\r\n  xmlns:coreCmds=\"clr-namespace:DORLATO.Dashboard.CoreUI.Commands;assembly=DORLATO.Dashboard.CoreUI\"\r\n  xmlns:coreControls=\"clr-namespace:DORLATO.Dashboard.CoreUI.Controls;assembly=DORLATO.Dashboard.CoreUI\"\r\n  Separator=\"8\">{0}</panels:PaddedStackPanel>")]
		public string PanelsContainer
		{
			get
			{
				return (string)this["PanelsContainer"];
			}
		}

		[DefaultSettingValue("Dorlato Mobile usage")]
		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		public string DorlatoMobileUsageFriendlyName
		{
			get
			{
				return (string)this["DorlatoMobileUsageFriendlyName"];
			}
		}

		[ApplicationScopedSetting]
		[DebuggerNonUserCode]
		[DefaultSettingValue("Mobile usage")]
		public string MobileUsageFriendlyName
		{
			get
			{
				return (string)this["MobileUsageFriendlyName"];
			}
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("Usage")]
		[DebuggerNonUserCode]
		public string ResourceUsageResName
		{
			get
			{
				return (string)this["ResourceUsageResName"];
			}
		}

		[DebuggerNonUserCode]
		[DefaultSettingValue("Wifi usage")]
		[ApplicationScopedSetting]
		public string WifiUsageFriendlyName
		{
			get
			{
				return (string)this["WifiUsageFriendlyName"];
			}
		}
	}
}
