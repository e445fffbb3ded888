using System;
using System.Xml.Serialization;
namespace DORLATO.DashBoard.Core.BusinessEntities.Installation
{
	/// <summary>
	/// Types de conditions possibles
	/// </summary>
	public enum InstallationConditionOperator
	{
		Equal,
		NotEqual,
		SuperiorEqual,
		InferiorEqual,
		Superior,
		Inferior,
	};
	/// <summary>
	/// Condition élémentaire faisant partie d'une catégorie
	/// </summary>
	[Serializable()]
	[XmlType("Condition")]
	public class InstallationCondition
	{
		[XmlAttribute]
		public string Value { get; set; }
		[XmlAttribute]
		public InstallationConditionOperator Operator { get; set; }
		public InstallationAction Action { get; set; }
        
		public InstallationCondition()
		{
			// Conditions default to Equal, which is also what the serializer uses when the
			// attribute is absent.
			Operator = InstallationConditionOperator.Equal;
		}
	}
}
