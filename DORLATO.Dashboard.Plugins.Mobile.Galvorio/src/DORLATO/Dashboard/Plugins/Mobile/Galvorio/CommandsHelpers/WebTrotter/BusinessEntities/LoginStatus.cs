/*
 * Holds the modem's login status as two ints mapped to the XML elements State and PasswordType.
 */
namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// A missing State element reads as 0.
	/// </summary>
	public class LoginStatus
	{
		private int state;
		private int passwordType;
		
		public LoginStatus()
		{
		}

		public int State {
			get {
				return this.state;
			}
			set {
				this.state = value;
			}
		}

		/// <summary>
		/// This is parsed as an int, so empty text in this element makes deserialization throw.
		/// </summary>
		public int PasswordType {
			get {
				return this.passwordType;
			}
			set {
				this.passwordType = value;
			}
		}
	}
}
