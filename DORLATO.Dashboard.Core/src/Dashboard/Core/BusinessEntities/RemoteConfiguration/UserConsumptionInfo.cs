/*
 * Update payload with a user's offer, credits and refills, serialized as UserConsoInfo; it is
 * never empty. Reliable is true both from the constructor and as the XmlSerializer default, so the
 * attribute is omitted when true. CanUseCredits also needs at least one credit.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
	[XmlType("UserConsoInfo")]
	public class UserConsumptionInfo : UpdateInfo
	{
		[DefaultValue(true)]
		[XmlAttribute]
		public bool Reliable { get; set; }

		public OfferInfo Offer { get; set; }

		[XmlArrayItem("Conso")]
		public Consumption[] Credits { get; set; }

		[XmlArrayItem("Conso")]
		public Consumption[] Refills { get; set; }

		public override bool IsEmpty
		{
			get { return false; }
		}

		[XmlIgnore]
		public bool CanUseCredits
		{
			get { return Reliable && Credits != null && Credits.Length > 0; }
		}

		public UserConsumptionInfo()
		{
			Reliable = true;
		}
	}
}
