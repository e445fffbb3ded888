/*
 * Receives Mobile Broadband connection-context callbacks through the IMbnConnectionContextEvents
 * interface and relays them to managed subscribers held in two private events, which callers join
 * and leave with the Add/Remove methods. Each callback runs inside a try block, so an exception
 * from a subscriber is written to the trace and does not travel back to the code that invoked the
 * callback.
 */
using System;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Broadband;

namespace Broadband.Connectivity
{
	internal sealed class ProvisionedContextEvents : ComEventSinkBase<MbnInterfaceManagerClass, IMbnConnectionContextEvents>, IMbnConnectionContextEvents
	{
		private event EventHandler _provisionedContextListChangeSinkEvent;
		private event EventHandler<ModemEventArgs> _setProvisionedContextCompleteSinkEvent;

		public void AddProvisionedContextListChange(EventHandler handler)
		{
			_provisionedContextListChangeSinkEvent += handler;
		}

		public void RemoveProvisionedContextListChange(EventHandler handler)
		{
			_provisionedContextListChangeSinkEvent -= handler;
		}

		public void AddSetProvisionedContextComplete(EventHandler<ModemEventArgs> handler)
		{
			_setProvisionedContextCompleteSinkEvent += handler;
		}

		public void RemoveSetProvisionedContextComplete(EventHandler<ModemEventArgs> handler)
		{
			_setProvisionedContextCompleteSinkEvent -= handler;
		}

		public void OnProvisionedContextListChange(IMbnConnectionContext pMbnConnectionContext)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Received OnProvisionedContextListChange event");
			try
			{
				if (_provisionedContextListChangeSinkEvent != null)
				{
					// Subscribers receive the connection context as the sender and no further
					// data.
					_provisionedContextListChangeSinkEvent(pMbnConnectionContext, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		public void OnSetProvisionedContextComplete(IMbnConnectionContext pMbnConnectionContext, uint requestID, int status)
		{
			try
			{
				if (_setProvisionedContextCompleteSinkEvent != null)
				{
					// The request ID and status from the callback are packed into the event
					// arguments.
					var eventArgs = new ModemEventArgs();
					eventArgs.ResultCode(requestID);
					eventArgs.StatusCode(status);

					_setProvisionedContextCompleteSinkEvent(pMbnConnectionContext, eventArgs);
				}
				// Runs even with no subscribers, but is skipped if a subscriber above throws,
				// because control then jumps to the catch.
				ConnectionEventSourceBase.RaiseStatusEvent(pMbnConnectionContext, requestID, status);
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}
	}
}
