/*
 * Holds an error code and message; the public properties are the lowercase code and message, while
 * the backing fields are errorCode and errorMessage.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	public class Error
	{
		private int errorCode;
		private string errorMessage;
		
		public Error()
		{
		}

		public int code {
			get {
				return this.errorCode;
			}
			set {
				this.errorCode = value;
			}
		}
		
		public string message {
			get {
				return this.errorMessage;
			}
			set {
				this.errorMessage = value;
			}
		}
	}
}
