namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// The PIN values are strings, so leading zeros are kept exactly as entered.
	/// </summary>
	public class PinOperation
	{
		private int operateType;
		
		/// <summary>
		/// Current PIN code
		/// </summary>
		private string currentPin;
		
		/// <summary>
		/// New pin code
		/// </summary>
		private string newPin;
		
		/// <summary>
		/// Key to unlock the PIN
		/// </summary>
		private string pukCode;
		
		public PinOperation()
		{
		}

		/// <summary>
		/// The int value selects which operation the modem carries out; it is sent through
		/// unchanged.
		/// </summary>
		public int OperateType {
			get {
				return this.operateType;
			}
			set {
				this.operateType = value;
			}
		}
		
		public string CurrentPin {
			get {
				return this.currentPin;
			}
			set {
				this.currentPin = value;
			}
		}
		
		public string NewPin {
			get {
				return this.newPin;
			}
			set {
				this.newPin = value;
			}
		}
		
		/// <summary>
		/// Fields left null are not written, so only the codes the chosen operation needs have to
		/// be set.
		/// </summary>
		public string PukCode {
			get {
				return this.pukCode;
			}
			set {
				this.pukCode = value;
			}
		}
	}
}
