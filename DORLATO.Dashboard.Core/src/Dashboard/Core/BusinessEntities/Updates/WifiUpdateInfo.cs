/*
 * Wi-Fi update payload listing per-operator network configurations; it counts as empty when the
 * list is null or has no entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
	[Serializable]
	public class WifiUpdateInfo : UpdateInfo
	{
		[XmlArrayItem("Operator")]
		public List<WifiNetworksConfiguration> Operators { get; set; }

		public override bool IsEmpty
		{
			get { return Operators == null || Operators.Count == 0; }
		}
	}
}
