/*
 * Names a connection by main type and optional subtype, both written as XML attributes, and gives
 * it value equality over both fields.
 */
using System;
using System.Xml.Serialization;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
	public class UpdateRequestConnectionInfo
	{
		[XmlAttribute]
		public MainConnectionType Type { get; set; }

		[XmlAttribute]
		public string SubType { get; set; }

		/// <summary>
		/// Consistent with Equals: equal objects share SubType, so they hash the same.
		/// </summary>
		public override int GetHashCode()
		{
			return SubType != null ? SubType.GetHashCode() : Type.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			UpdateRequestConnectionInfo other = obj as UpdateRequestConnectionInfo;
			if (other == null)
			{
				return false;
			}

			// Both fields must match, and string equality counts two null SubTypes as equal; an
			// object of another type or null gets false above.
			return other.Type == Type && other.SubType == SubType;
		}
	}
}
