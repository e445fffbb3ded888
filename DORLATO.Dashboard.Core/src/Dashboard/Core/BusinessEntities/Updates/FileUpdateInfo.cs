/*
 * Describes one file update: install options, remote and local file details, a device condition,
 * conditional versions and a default. Selected starts as the same object as DefaultUpdate.
 * Selected, Downloaded and Error are runtime state and are left out of the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
	public class FileUpdateInfo
	{
		public FileInstallInfo Install { get; set; }
		public RemoteFileInfo Remote { get; set; }
		public LocalFileInfo Local { get; set; }

		public DongleCondition DongleCondition { get; set; }

		public List<FileUpdateVersion> ConditionalUpdates { get; set; }
		public FileUpdateType DefaultUpdate { get; set; }

		[XmlIgnore]
		public FileUpdateType Selected { get; set; }

		[XmlIgnore]
		public bool Downloaded { get; set; }

		[XmlIgnore]
		public Exception Error { get; set; }

		public FileUpdateInfo()
		{
			Install = new FileInstallInfo();
			Remote = new RemoteFileInfo();
			Local = new LocalFileInfo();
			ConditionalUpdates = new List<FileUpdateVersion>();
			DefaultUpdate = new FileUpdateType();
			Selected = DefaultUpdate;
		}
	}
}
