/*
 * Bridges per-interface callbacks from the MbnApi COM layer to .NET listeners. Each
 * IMbnInterfaceEvents callback checks whether its private event has subscribers and, if so,
 * invokes it with the interface as sender. Change callbacks write a Verbose trace line first and
 * pass EventArgs.Empty. The two completion callbacks wrap the request id and status in a new
 * ModemEventArgs, then hand the same pair to ConnectionEventSourceBase.RaiseStatusEvent. Listener
 * exceptions are caught and logged inside each callback, and listeners attach and detach only
 * through the paired Add/Remove methods.
 */
using System;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Plugins.Mobile.Broadband;

namespace Broadband.Connectivity
{
	/// <summary>
	/// Sink for per-interface notifications. Change notifications pass only the interface as sender
	/// with empty args, so a listener reads the new state from that interface itself.
	/// </summary>
	internal sealed class InterfaceEvents : ComEventSinkBase<MbnInterfaceManagerClass, IMbnInterfaceEvents>, IMbnInterfaceEvents, IDisposable
	{
		/// <summary>
		/// Private events; the Add/Remove methods are the only way in. Every event is raised with
		/// the IMbnInterface as sender, not this sink.
		/// </summary>
		private event EventHandler _emergencyModeChangeSinkEvent;
		private event EventHandler _homeProviderAvailableSinkEvent;
		private event EventHandler _interfaceCapabilityChangeSinkEvent;
		private event EventHandler _preferredProvidersChangeSinkEvent;
		private event EventHandler _readyStateChangeSinkEvent;
		/// <summary>
		/// The two generic fields are the only events whose args carry data; all the others pass
		/// EventArgs.Empty.
		/// </summary>
		private event EventHandler<ModemEventArgs> _scanNetworkCompleteSinkEvent;
		private event EventHandler<ModemEventArgs> _setPreferredProvidersCompleteSinkEvent;
		private event EventHandler _subscriberInformationChangeSinkEvent;

		/// <summary>
		/// Add and Remove use delegate combination, so adding the same handler twice makes it run
		/// twice per notification, each Remove drops one instance, and removing a handler that was
		/// never added does nothing.
		/// </summary>
		public void AddEmergencyModeChange(EventHandler handler)
		{
			_emergencyModeChangeSinkEvent += handler;
		}

		public void RemoveEmergencyModeChange(EventHandler handler)
		{
			_emergencyModeChangeSinkEvent -= handler;
		}

		public void AddHomeProviderAvailable(EventHandler handler)
		{
			_homeProviderAvailableSinkEvent += handler;
		}

		public void RemoveHomeProviderAvailable(EventHandler handler)
		{
			_homeProviderAvailableSinkEvent -= handler;
		}

		/// <summary>
		/// Registers on the capability-change event, which OnInterfaceCapabilityAvailable raises.
		/// </summary>
		public void AddInterfaceCapabilityAvailable(EventHandler handler)
		{
			_interfaceCapabilityChangeSinkEvent += handler;
		}

		public void RemoveInterfaceCapabilityAvailable(EventHandler handler)
		{
			_interfaceCapabilityChangeSinkEvent -= handler;
		}

		public void AddPreferredProvidersChange(EventHandler handler)
		{
			_preferredProvidersChangeSinkEvent += handler;
		}

		public void RemovePreferredProvidersChange(EventHandler handler)
		{
			_preferredProvidersChangeSinkEvent -= handler;
		}

		public void AddReadyStateChange(EventHandler handler)
		{
			_readyStateChangeSinkEvent += handler;
		}

		public void RemoveReadyStateChange(EventHandler handler)
		{
			_readyStateChangeSinkEvent -= handler;
		}

		public void AddScanNetworkComplete(EventHandler<ModemEventArgs> handler)
		{
			_scanNetworkCompleteSinkEvent += handler;
		}

		public void RemoveScanNetworkComplete(EventHandler<ModemEventArgs> handler)
		{
			_scanNetworkCompleteSinkEvent -= handler;
		}

		public void AddSetPreferredProvidersComplete(EventHandler<ModemEventArgs> handler)
		{
			_setPreferredProvidersCompleteSinkEvent += handler;
		}

		public void RemoveSetPreferredProvidersComplete(EventHandler<ModemEventArgs> handler)
		{
			_setPreferredProvidersCompleteSinkEvent -= handler;
		}

		public void AddSubscriberInformationChange(EventHandler handler)
		{
			_subscriberInformationChangeSinkEvent += handler;
		}

		public void RemoveSubscriberInformationChange(EventHandler handler)
		{
			_subscriberInformationChangeSinkEvent -= handler;
		}

		public void OnEmergencyModeChange(IMbnInterface interfaceModel)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Received OnEmergencyModeChange event");
			// The trace line sits before the try, so it is written even when no listener is
			// registered.
			try
			{
				// With no subscribers the field is null, and the callback leaves nothing but its
				// trace line.
				if (_emergencyModeChangeSinkEvent != null)
				{
					_emergencyModeChangeSinkEvent(interfaceModel, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				// Listener exceptions end here at Verbose level; later listeners on the same event
				// are not called.
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		public void OnHomeProviderAvailable(IMbnInterface interfaceModel)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Received OnHomeProviderAvailable event");
			// Same steps as OnEmergencyModeChange: trace, then invoke with empty args only if
			// someone subscribed.
			try
			{
				if (_homeProviderAvailableSinkEvent != null)
				{
					_homeProviderAvailableSinkEvent(interfaceModel, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		public void OnInterfaceCapabilityAvailable(IMbnInterface interfaceModel)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Received OnInterfaceCapabilityAvailable event");
			try
			{
				// Listeners added through AddInterfaceCapabilityAvailable are on this field, so
				// they fire here.
				if (_interfaceCapabilityChangeSinkEvent != null)
				{
					_interfaceCapabilityChangeSinkEvent(interfaceModel, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		public void OnPreferredProvidersChange(IMbnInterface interfaceModel)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Received OnPreferredProvidersChange event");
			try
			{
				if (_preferredProvidersChangeSinkEvent != null)
				{
					// Nothing about the new provider list is in the args; a listener must query
					// interfaceModel for it.
					_preferredProvidersChangeSinkEvent(interfaceModel, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		public void OnReadyStateChange(IMbnInterface interfaceModel)
		{
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Received OnReadyStateChange event");
			try
			{
				if (_readyStateChangeSinkEvent != null)
				{
					// The sender is the interface itself, so a handler can tell which interface
					// changed state from the sender alone.
					_readyStateChangeSinkEvent(interfaceModel, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		/// <summary>
		/// Unlike the change notifications, completions write no "Received" trace line. Listeners
		/// get requestId as ResultCode and status as StatusCode, so they can match the completion
		/// to the request they issued.
		/// </summary>
		public void OnScanNetworkComplete(IMbnInterface interfaceModel, uint requestId, int status)
		{
			try
			{
				// With no listeners no ModemEventArgs is built, but the status report below still
				// runs.
				if (_scanNetworkCompleteSinkEvent != null)
				{
					// A fresh args object per completion, so listeners never share one instance
					// across calls.
					var eventArgs = new ModemEventArgs();
					eventArgs.ResultCode(requestId);
					eventArgs.StatusCode(status);

					// For example, requestId 7 with status 0 reaches each listener as ResultCode 7
					// and StatusCode 0, then goes to RaiseStatusEvent as the same pair.
					_scanNetworkCompleteSinkEvent(interfaceModel, eventArgs);
				}
				// The status goes to the connection manager whether or not anyone listens. It runs
				// after the listeners, so a listener that throws stops this report.
				ConnectionEventSourceBase.RaiseStatusEvent(interfaceModel, requestId, status);
			}
			catch (Exception exception)
			{
				// This catch also covers RaiseStatusEvent, so a failure in the connection
				// manager's handling is logged instead of being thrown back to the caller.
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		/// <summary>
		/// Same order as OnScanNetworkComplete: local listeners first, then the connection
		/// manager's status report.
		/// </summary>
		public void OnSetPreferredProvidersComplete(IMbnInterface interfaceModel, uint requestID, int status)
		{
			try
			{
				if (_setPreferredProvidersCompleteSinkEvent != null)
				{
					// The ResultCode and StatusCode mapping matches OnScanNetworkComplete, so one
					// listener method can handle both kinds of completion.
					var eventArgs = new ModemEventArgs();
					eventArgs.ResultCode(requestID);
					eventArgs.StatusCode(status);

					_setPreferredProvidersCompleteSinkEvent(interfaceModel, eventArgs);
				}
				// The source passed here is interfaceModel, the same object local listeners
				// received as sender.
				ConnectionEventSourceBase.RaiseStatusEvent(interfaceModel, requestID, status);
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}

		public void OnSubscriberInformationChange(IMbnInterface interfaceModel)
		{
			// The subscriber information change carries no payload; this trace line is the only
			// record of the callback when nobody listens.
			TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Received OnSubscriberInformationChange event");
			try
			{
				if (_subscriberInformationChangeSinkEvent != null)
				{
					// Listeners read the updated subscriber details from interfaceModel, since the
					// args are empty.
					_subscriberInformationChangeSinkEvent(interfaceModel, EventArgs.Empty);
				}
			}
			catch (Exception exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, exception);
			}
		}
			
	}
}
