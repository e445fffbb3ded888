/*
 * Per-operator Wi-Fi settings: a code, a signal threshold, signal and cost factors, and a list of
 * connection infos, each serialized as Info and created empty.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
	public class WifiNetworksConfiguration
	{
		[XmlAttribute]
		public string Code { get; set; }

		[XmlAttribute]
		public int SignalQualityTreshold { get; set; }

		[XmlAttribute]
		public double SignalFactor { get; set; }

		[XmlAttribute]
		public double CostFactor { get; set; }

		[XmlArrayItem("Info")]
		public WifiConnectionInfoList ConnectionsInfo { get; set; }

		public WifiNetworksConfiguration()
		{
			ConnectionsInfo = new WifiConnectionInfoList();
		}
	}
}
