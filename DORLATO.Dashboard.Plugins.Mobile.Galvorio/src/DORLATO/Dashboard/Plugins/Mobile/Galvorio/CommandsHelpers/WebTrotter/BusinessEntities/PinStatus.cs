namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.WT.BusinessEntities
{
	/// <summary>
	/// Every field here is a string, so the retry counts must be parsed by callers before any
	/// arithmetic.
	/// </summary>
	public class PinStatus
	{
		/// <summary>
		/// SIM card state
		/// </summary>
		private string simState;
		
		/// <summary>
		/// PIN protection status
		/// </summary>
		private string pinOptState;
		
		/// <summary>
		/// How many times PIN left
		/// </summary>
		private string simPinTimes;
		
		/// <summary>
		/// How many times PUK left
		/// </summary>
		private string simPukTimes;
		
		public PinStatus()
		{
		}
		
		public string SimState {
			get {
				return this.simState;
			}
			set {
				this.simState = value;
			}
		}
		
		public string PinOptState {
			get {
				return this.pinOptState;
			}
			set {
				this.pinOptState = value;
			}
		}
		
		/// <summary>
		/// This is a string, so an empty or non-numeric value reaches callers unparsed.
		/// </summary>
		public string SimPinTimes {
			get {
				return this.simPinTimes;
			}
			set {
				this.simPinTimes = value;
			}
		}
		
		public string SimPukTimes {
			get {
				return this.simPukTimes;
			}
			set {
				this.simPukTimes = value;
			}
		}
	}
}
