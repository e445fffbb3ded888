/*
 * Exposes this operator's configuration as an OperatorPlugin that implements
 * IOperatorConfiguration. It holds no fields of its own, and every getter delegates. Settings come
 * from the synchronized Default instances of the settings classes, and names come from
 * OperatorNames. Messages, account info and window titles come from the provider singletons, whose
 * static constructors run before the first GetInstance call.
 */
using System.Collections.Generic;
using DORLATO;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.Dashboard.Core.Library;

namespace Dashboard.Operators.GARRITRO.Default {
	public class OperatorConfigPlugin : OperatorPlugin, IPluginSupport<OperatorSelectionKey>, IOperatorConfiguration {
		public OperatorConfigPlugin() {
			// Each construction appends the IMSI selection metrics read from the Metrics setting
			// to ImsiMetrics.
			ImsiMetrics.AddRange(OperatorConfig.Default.Metrics);
		}

		public ServicesBarItems ServicesBarItems {
			get { return OperatorConfig.Default.ServicesBar; }
		}

		public override string Code {
			// A fixed literal rather than a setting, so it cannot be changed through
			// configuration.
			get { return "GARRITRO"; }
		}

		public string Name {
			get { return OperatorNames.Name(); }
		}

		public string QualityReportsName {
			get { return OperatorNames.QualityReportsName(); }
		}

		public string Logo {
			get { return OperatorConfig.Default.Logo; }
		}

		public string DefaultAdvertisement {
			get { return OperatorConfig.Default.DefaultAdvertisement; }
		}

		public IOperatorUrls Urls
		{
			get { return OperatorUrls.Default; }
		}

		public IOperatorMessages Messages
		{
			get { return OperatorMessagesProvider.GetInstance(); }
		}

		public ISmsConfiguration SmsConfiguration
		{
			get { return SmsConfig.Default; }
		}

		public IRasConfiguration RasConfiguration
		{
			get { return RasConfig.Default; }
		}

		public DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration.IWifiConfiguration WifiConfiguration
		{
			get { return WifiConfig.Default; }
		}

		public IMsisdnRetrievalConfiguration MsisdnRetrievalConfiguration
		{
			get { return MsisdnRetrievalConfig.Default; }
		}

		public IOperatorAccountInfo AccountInfo
		{
			get { return AccountInfoProvider.GetInstance(); }
		}

		public IWindowsTitles WindowsTitles
		{
			get { return WindowsTitlesProvider.GetInstance(); }
		}
	}
}
