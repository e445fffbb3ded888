using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using DORLATO.Dashboard.Core.Executors;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers;

namespace DORLATO.Dashboard.Plugins.Mobile.Gobi2K.CommandsHelpers
{
	/// <summary>
	/// Represents an implementation of the AT Dongle Info Helper dedicated for Gobi dongle.
	/// </summary>
	public class Gobi2KDongleInfoHelper : GenericATDongleInfoHelper
	{
		/// <summary>
		/// This must be set before GetIccid is called; GobiATHelper assigns the shared instance
		/// when it creates this helper.
		/// </summary>
		public NdisInteropHelper NdisInteropHelper
		{
			get;
			set;
		}

		public override string GetIccid()
		{
			return this.NdisInteropHelper.GetIccid();
		}
	}
}
