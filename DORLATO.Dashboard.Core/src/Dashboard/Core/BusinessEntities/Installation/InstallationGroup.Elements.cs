using System.Collections.Generic;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
	public partial class InstallationGroup
	{
		/// <summary>
		/// A group of the given steps, in their order.
		/// </summary>
		public InstallationGroup(IEnumerable<InstallationAction> elements)
			: this()
		{
			foreach (InstallationAction element in elements)
			{
				Elements.Add(element);
			}
		}
	}
}
