/*
 * Wraps an array of PlmnInformation that stays null until assigned; with XmlSerializer, each entry
 * is a Network element inside Networks.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class PlmnInformationList
	{
		private PlmnInformation[] networks;
		
		public PlmnInformationList()
		{
		}

		[XmlArrayItem("Network")]
		public PlmnInformation[] Networks {
			get {
				return this.networks;
			}
			set {
				this.networks = value;
			}
		}
	}
}
