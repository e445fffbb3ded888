/*
 * Handles new-SMS notification for Gobi dongles. NotifySmsArrival registers a delegate bound to
 * OnNewSMSArrival with the NDIS interop and reports whether that succeeded.
 */
using System;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces.MobileApiHelpers;
using DORLATO.Dashboard.Plugins.Mobile.Generic.CommandsHelpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Extensions;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;

namespace DORLATO
{
	/// <summary>
	/// ATSmsHelper for Gobi Dongles
	/// </summary>
	internal sealed partial class GobiATSmsHelper : GenericSmsCommandsHelper
	{

		#region Fields
		/// <summary>
		/// NewSMS callback
		/// </summary>
		private readonly NdisNewSmsCallback newSmsCallback;

		/// <summary>
		/// Ndis Interop
		/// </summary>
		private NdisInteropHelper ndisInteropHelper;
		#endregion

		#region constructors

		public GobiATSmsHelper()
		{
			// Kept in a readonly field so the registered delegate stays referenced while this
			// helper lives.
			this.newSmsCallback = new NdisNewSmsCallback(this.OnNewSMSArrival);
		}
		#endregion

		#region methods
		public override bool NotifySmsArrival()
		{
			try
			{
				this.NdisInterop.SetNewSMSCallback(this.newSmsCallback);
				TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "Gobi2KATSmsHelper.NotifySmsArrival - set callback");
				return true;
			}
			catch (Exception lEx)
			{
				// An error that the SIM executor reports as handled becomes a false result; any
				// other exception is rethrown with its original stack.
				if (this.SimExecutor.HandleError(lEx))
				{
					return false;
				}
				throw;
			}
		}
		
		#endregion
	}
}
