/*
 * Top-level usage report holding a post date, an application id and a list of sessions that starts
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.Core.BusinessEntities.Report
{
	public class Report
	{
		[XmlAttribute]
		public DateTime PostDate { get; set; }

		[XmlAttribute]
		public string ApplicationId { get; set; }

		public List<ReportSession> Sessions { get; set; }

		public Report()
		{
			Sessions = new List<ReportSession>();
		}
	}
}
