/*
 * Install step of an update, with an id; CloseDashboard defaults to true and the step is never
 * empty.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
	public class FileInstallInfo : UpdateInfo
	{
		public string Id { get; set; }

		public bool CloseDashboard { get; set; }

		public override bool IsEmpty
		{
			get { return false; }
		}

		public FileInstallInfo()
		{
			CloseDashboard = true;
		}
	}
}
