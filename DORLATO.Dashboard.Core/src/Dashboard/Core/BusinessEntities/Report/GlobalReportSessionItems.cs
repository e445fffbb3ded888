/*
 * Gathers the session-wide sections of a usage report. The constructor creates every section
 * except UserSettings, which stays null until assigned. It also records the platform and version
 * string of the operating system in use when the object is built, so this information is not
 * refreshed later.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class GlobalReportSessionItems
	{
		public ReportEnvironmentInfo Info { get; set; }
		public ReportSwitchInfo Switch { get; set; }
		public ReportNetworkStats WifiStats { get; set; }
		public ReportNetworkStats DataStats { get; set; }
		public ReportSmsStats SmsStats { get; set; }
		public ReportPhonebook Phonebook { get; set; }
		public ReportServicesBarItems ServicesBarItems { get; set; }
		public ReportBalance Balance { get; set; }
		public UserSettings UserSettings { get; set; }

		public GlobalReportSessionItems()
		{
			Switch = new ReportSwitchInfo();
			WifiStats = new ReportNetworkStats();
			DataStats = new ReportNetworkStats();
			SmsStats = new ReportSmsStats();
			Phonebook = new ReportPhonebook();
			ServicesBarItems = new ReportServicesBarItems();
			Balance = new ReportBalance();
			Info = new ReportEnvironmentInfo
			{
				OSFamily = Environment.OSVersion.Platform,
				OSVersion = Environment.OSVersion.Version.ToString()
			};
		}
	}
}
