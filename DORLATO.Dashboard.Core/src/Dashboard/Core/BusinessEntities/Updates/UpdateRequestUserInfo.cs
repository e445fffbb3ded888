/*
 * User identity attached to update requests, written under short attribute names. Two instances
 * are equal when both UserId and HashedNumber match. The hash uses UserId alone, which stays
 * consistent with equality because equal instances share it.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
	public class UpdateRequestUserInfo
	{
		[XmlAttribute("Id0")]
		public string UpdaterId { get; set; }

		[XmlAttribute("Id1")]
		public string UserId { get; set; }

		[XmlAttribute("Id2")]
		public string HashedNumber { get; set; }

		[XmlAttribute("Id3")]
		public string MaskedNumber { get; set; }

		public override int GetHashCode()
		{
			return UserId != null ? UserId.GetHashCode() : 0;
		}

		public override bool Equals(object obj)
		{
			UpdateRequestUserInfo other = obj as UpdateRequestUserInfo;
			if (other == null)
			{
				return false;
			}

			return other.UserId == UserId && other.HashedNumber == HashedNumber;
		}
	}
}
