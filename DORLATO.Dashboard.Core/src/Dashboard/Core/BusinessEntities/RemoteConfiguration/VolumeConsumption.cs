/*
 * Volume-based consumption, in megabytes by default; TimeRemains converts the remaining volume to
 * time by multiplying it by ToTimeRatio.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
	[XmlType("Volume")]
	public class VolumeConsumption : Consumption
	{
		[XmlAttribute]
		public UnitFactor Unit { get; set; }

		[XmlIgnore]
		public override UnitType UnitType { get { return UnitType.Volume; } }

		[XmlAttribute]
		public double ToTimeRatio { get; set; }

		[XmlAttribute]
		public TimeUnit ToTimeRatioUnit { get; set; }

		[XmlAttribute]
		public TimeUnit MinimumTimeUnit { get; set; }

		[XmlIgnore]
		public double TimeRemains { get { return Remains * ToTimeRatio; } }

		public VolumeConsumption()
		{
			Unit = UnitFactor.MegaBytes;
			// The default ratio is 86400 / 375 = 230.4, so 10 remaining units give a TimeRemains
			// of 2304 seconds.
			ToTimeRatio = (double)24.0 * 60 * 60 / 375;
			ToTimeRatioUnit = TimeUnit.Seconds;
			MinimumTimeUnit = TimeUnit.Minutes;
		}
	}
}
