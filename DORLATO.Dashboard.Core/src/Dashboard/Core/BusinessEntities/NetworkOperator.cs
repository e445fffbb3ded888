/*
 * Describes a mobile network operator for XML, with Code, Name, Status and CurrentTechnology
 * written as attributes. The Legacy properties read the older child-element form into those same
 * properties. Their getters return null, which XmlSerializer omits on write, so only the attribute
 * form is written back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
	[Serializable]
	public class NetworkOperator
	{
		[XmlElement("Code")]
		public string LegacyCode
		{
			get
			{
				//only the setter is used for legacy file parsing
				return null;
			}
			set
			{
				// Text that is not a valid integer is ignored, so Code keeps its prior value, 0 on
				// a fresh instance.
				int code;
				if (Int32.TryParse(value, out code))
				{
					this.Code = code;
				}
			}
		}

		[XmlElement("Name")]
		public string LegacyName
		{
			get
			{
				//only the setter is used for legacy file parsing
				return null;
			}
			set
			{
				if (value != null)
				{
					this.Name = value;
				}
			}
		}

		[XmlElement("CurrentTechnology")]
		public string LegacyCurrentTechnology
		{
			get
			{
				//only the setter is used for legacy file parsing
				return null;
			}
			set
			{
				// Unrecognized technology text leaves CurrentTechnology at the Unknown set by the
				// constructor.
				MobileAccessTechnology tech;
				if (EnumHelper.TryParse(value, out tech))
				{
					CurrentTechnology = tech;
				}
			}
		}

		[XmlAttribute]
		public int Code { get; set; }

		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public NetworkSelectionStatus Status { get; set; }

		/// <summary>
		/// Not serialized, so after loading this list is the empty one the constructor creates.
		/// </summary>
		[XmlIgnore]
		public List<MobileAccessTechnology> Technologies { get; private set; }

		[XmlAttribute]
		public MobileAccessTechnology CurrentTechnology { get; set; }

		public NetworkOperator()
		{
			Status = NetworkSelectionStatus.Unknown;
			CurrentTechnology = MobileAccessTechnology.Unknown;
			Technologies = new List<MobileAccessTechnology>();
		}
	}
}
