/*
 * Builds a tree of installation steps: a group is itself an InstallationAction, serialized as the
 * XML type Group, and its Elements may hold further groups or single actions.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
	[Serializable]
	[XmlType("Group")]
	public partial class InstallationGroup : InstallationAction
	{
		public Collection<InstallationAction> Elements { get; set; }

		public InstallationGroup()
		{
			Elements = Factory.Instance.Lists.CreateCollection<InstallationAction>();
		}
	}
}
