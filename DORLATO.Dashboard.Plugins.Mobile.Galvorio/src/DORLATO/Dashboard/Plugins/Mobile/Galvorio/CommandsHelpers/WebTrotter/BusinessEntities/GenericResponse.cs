/*
 * Wraps a single string; the XmlText attribute makes XmlSerializer read and write it as the
 * element's inner text instead of as a child element.
 */
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class GenericResponse
	{
		private string value;
		
		public GenericResponse()
		{
		}

		[XmlText]
		public string Value {
			get {
				return this.value;
			}
			set {
				this.value = value;
			}
		}
	}
}
