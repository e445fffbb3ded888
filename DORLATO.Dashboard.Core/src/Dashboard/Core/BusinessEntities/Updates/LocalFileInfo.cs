/*
 * Local file name, arguments for normal and automatic updates, and the flag for running as
 * administrator.
 */
using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.Updates
{
	public class LocalFileInfo
	{
		public string Name { get; set; }
		public string NormalUpdateArgs { get; set; }
		public string AutoUpdateArgs { get; set; }
		public Boolean RunAsAdmin { get; set; }
	}
}
