/*
 * Wraps the Windows Mobile Broadband COM API for one selected device interface. It reads
 * connection, registration, signal, PIN and SMS state, issues connect, PIN, registration, radio
 * and SMS requests, and relays device notifications to dashboard subscribers. The constructor
 * creates ten event trackers, keeps them in one list and hooks four private handlers onto them;
 * SelectInterface must then be called so the trackers and every device lookup use the chosen
 * interface id. Asynchronous device requests are wrapped in Checker delegates and run through
 * CheckForTimeout or CheckPinForTimeout, which issue the request, hand its request id to an
 * ActivationWaiter and block until completion or timeout. Most queries go through GetInterface<T>,
 * which raises the availability event and rethrows when the device cannot be obtained.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using RegistrationState = DORLATO.DashBoard.Core.BusinessEntities.RegistrationState;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Plugins.Mobile.Broadband;
using DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties;
using DORLATO.Dashboard.Resources.Interop;

namespace Broadband.Connectivity
{
	/// <summary>
	/// Owns two COM manager objects created in the constructor and the trackers listed in
	/// _Operations. Every per-device call resolves the interface again from _InterfaceId instead of
	/// keeping a COM interface between calls.
	/// </summary>
	internal sealed class MobileBroadbandManager : IDisposable
	{
		/// <summary>
		/// Compared with the waiter's last error code in CheckPinForTimeout to pick out a failed
		/// PIN request whose activation result carries an MBN_PIN_INFO.
		/// </summary>
		private const int PinFailureErrorCode = -2141945326;

		/// <summary>
		/// Backing delegates for the events exposed through the Add/Remove method pairs below. Null
		/// means no subscriber, and the raising code checks for null before invoking.
		/// </summary>
		private EventHandler _InterfaceAvailabilityChanged;
		private EventHandler _RegistradionStateChanged;
		private EventHandler _StateChanged;
		private EventHandler<ElementEventArgs<uint>> _SignalStrengthChanged;
		private EventHandler<ElementEventArgs<SmsContainerPosition>> _SmsReceived;
		/// <summary>
		/// Null until SelectInterface is called. A null or empty value makes GetInterface return
		/// null and GetConnectionState report NotInitialized.
		/// </summary>
		private string _InterfaceId;
		private ConnectionEventSink _WirelessDevice;
		private PinManagerEventSink _PinManagement;
		private PinEventSink _ConnectionContext;
		private ProvisionedContextEvents _Registration;
		private RegistrationEventSink _Signal;
		private InterfaceEvents _Sms;
		private MbnInterfaceEventRelay _Device;
		private SignalEventSink _SubscriberDetails;
		private SmsEventSink _ConnectionState;
		private RadioEventSink _RadioState;
		/// <summary>
		/// Holds every tracker made by CreateAndRegisterTracker, in creation order. SelectInterface
		/// walks it to set the source, and DisposeServices walks it to dispose.
		/// </summary>
		private IList<ConnectionEventSourceBase> _Operations;
		private IMbnInterfaceManager _MbnInterfaceManager;
		private IMbnConnectionProfileManager _MbnConnectionProfileManager;

		public MobileBroadbandManager()
		{
			// Both COM managers are created once and shared by all lookups. GetInterface asks
			// _MbnInterfaceManager for the interface by id on every call.
			this._MbnInterfaceManager = new MbnInterfaceManagerClass();
			this._MbnConnectionProfileManager = new MbnConnectionProfileManagerClass();
			this._Operations = new List<ConnectionEventSourceBase>();
			// Each tracker is added to _Operations as it is created. A new tracker must also go
			// through CreateAndRegisterTracker, or SelectInterface and DisposeServices will not
			// reach it.
			this._WirelessDevice = this.CreateAndRegisterTracker<ConnectionEventSink>();
			this._PinManagement = this.CreateAndRegisterTracker<PinManagerEventSink>();
			this._ConnectionContext = this.CreateAndRegisterTracker<PinEventSink>();
			this._Registration = this.CreateAndRegisterTracker<ProvisionedContextEvents>();
			this._Signal = this.CreateAndRegisterTracker<RegistrationEventSink>();
			this._Sms = this.CreateAndRegisterTracker<InterfaceEvents>();
			this._Device = this.CreateAndRegisterTracker<MbnInterfaceEventRelay>();
			this._SubscriberDetails = this.CreateAndRegisterTracker<SignalEventSink>();
			this._ConnectionState = this.CreateAndRegisterTracker<SmsEventSink>();
			this._RadioState = this.CreateAndRegisterTracker<RadioEventSink>();
			// These four notifications are re-raised through this class's own event fields.
			// Handlers added through the forwarding methods below are attached straight to the
			// trackers instead.
			this.GetNetworkScanner().AddRegisterStateHandler(this.OnRegistrationChanged);
			this.GetNetworkScanner().AddPacketServiceHandler(new EventHandler(this.OnStateChanged));
			this.GetProviderService().AddSignalState(this.OnSignalStrengthChanged_OnReportingSignalStrengthChanged);
			this.GetModemMonitor().StatusChanged += this.OnSmsStatusEvent;
		}

		public string GetInterfaceId()
		{
			return this._InterfaceId;
		}

		private void SetInterfaceId(string value)
		{
			this._InterfaceId = value;
		}

		/// <summary>
		/// Each protected getter returns the field of its return type. The pairing follows the
		/// types, not the field names, so read the return type when choosing a tracker.
		/// </summary>
		protected ConnectionEventSink GetConnectionMonitor()
		{
			return this._WirelessDevice;
		}

		protected PinManagerEventSink GetContextService()
		{
			return this._PinManagement;
		}

		protected PinEventSink GetPinService()
		{
			return this._ConnectionContext;
		}

		protected ProvisionedContextEvents GetProfileService()
		{
			return this._Registration;
		}

		protected RegistrationEventSink GetNetworkScanner()
		{
			return this._Signal;
		}

		protected InterfaceEvents GetSmsService()
		{
			return this._Sms;
		}

		protected MbnInterfaceEventRelay GetRadioService()
		{
			return this._Device;
		}

		protected SignalEventSink GetProviderService()
		{
			return this._SubscriberDetails;
		}

		protected SmsEventSink GetModemMonitor()
		{
			return this._ConnectionState;
		}

		protected RadioEventSink GetStatusService()
		{
			return this._RadioState;
		}

		protected IList<ConnectionEventSourceBase> GetServices()
		{
			return this._Operations;
		}

		protected IMbnInterfaceManager GetInterfaceManager()
		{
			return this._MbnInterfaceManager;
		}

		protected IMbnConnectionProfileManager GetProfileManager()
		{
			return this._MbnConnectionProfileManager;
		}

		/// <summary>
		/// Adds a handler without a lock. It combines onto the delegate it last read and swaps the
		/// result in only if the field still holds that delegate. If another thread changed the
		/// field meanwhile, CompareExchange returns the newer value and the loop retries from it.
		/// Delegates are immutable, so a concurrent raise keeps invoking the list it already read.
		/// </summary>
		public void AddConnectionStatusHandler(System.EventHandler value)
		{
			var v = this._InterfaceAvailabilityChanged;
			EventHandler cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Combine(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._InterfaceAvailabilityChanged, ((EventHandler)handlers), cur);
			} while ((object)v != (object)cur);
		}

		/// <summary>
		/// Uses the same retry loop with Delegate.Remove. Removing a handler that is not in the
		/// list leaves the list unchanged, and removing the last handler sets the field back to
		/// null.
		/// </summary>
		public void RemoveConnectionStatusHandler(System.EventHandler value)
		{
			var v = this._InterfaceAvailabilityChanged;
			EventHandler cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Remove(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._InterfaceAvailabilityChanged, ((EventHandler)handlers), cur);
			} while ((object)v != (object)cur);
		}

		/// <summary>
		/// These four methods forward straight to the arrival and removal handler lists on the
		/// MbnInterfaceEventRelay tracker and store nothing here.
		/// </summary>
		public void ForwardRadioEventOne(EventHandler value)
		{
			this.GetRadioService().AddArrivalHandler(value);
		}

		public void ForwardRadioEventTwo(EventHandler value)
		{
			this.GetRadioService().RemoveArrivalHandler(value);
		}

		public void ForwardRadioEventThree(EventHandler value)
		{
			this.GetRadioService().AddRemovalHandler(value);
		}

		public void ForwardRadioEventFour(EventHandler value)
		{
			this.GetRadioService().RemoveRemovalHandler(value);
		}

		/// <summary>
		/// The overload is chosen by delegate type. ConnectionStatus handlers go to the
		/// ConnectionEventSink tracker. The EventHandler, uint and SmsContainerPosition overloads
		/// attach to this class's availability, signal-strength and SMS-received events.
		/// </summary>
		public void AddConnectionStatusHandler(EventHandler<ElementEventArgs<ConnectionStatus>> value)
		{
			this.GetConnectionMonitor().AddConnectionStatusHandler(value);
		}

		public void RemoveConnectionStatusHandler(EventHandler<ElementEventArgs<ConnectionStatus>> value)
		{
			this.GetConnectionMonitor().RemoveConnectionStatusHandler(value);
		}

		/// <summary>
		/// The handler is attached to the emergency-mode-change list of the InterfaceEvents
		/// tracker, whatever the method name suggests.
		/// </summary>
		public void AddSmsEventHandler(EventHandler value)
		{
			this.GetSmsService().AddEmergencyModeChange(value);
		}

		public void RemoveSmsEventHandler(EventHandler value)
		{
			this.GetSmsService().RemoveEmergencyModeChange(value);
		}

		/// <summary>
		/// Registers on the radio-state list of the RadioEventSink tracker.
		/// </summary>
		public void AddStatusHandler(EventHandler value)
		{
			this.GetStatusService().AddRadioState(value);
		}

		public void RemoveStatusHandler(EventHandler value)
		{
			this.GetStatusService().RemoveRadioState(value);
		}

		/// <summary>
		/// Same lock-free pattern, for the event that OnRegistrationChanged re-raises.
		/// </summary>
		public void AddRegistrationChangedHandler(EventHandler value)
		{
			var v = this._RegistradionStateChanged;
			EventHandler cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Combine(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._RegistradionStateChanged, ((EventHandler)handlers), cur);
			} while ((object)v != (object)cur);
		}

		public void RemoveRegistrationChangedHandler(EventHandler value)
		{
			var v = this._RegistradionStateChanged;
			EventHandler cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Remove(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._RegistradionStateChanged, ((EventHandler)handlers), cur);
			} while ((object)v != (object)cur);
		}

		/// <summary>
		/// Same lock-free pattern, for the event that OnStateChanged re-raises from the
		/// packet-service notification.
		/// </summary>
		public void AddStateChangedHandler(EventHandler value)
		{
			var v = this._StateChanged;
			EventHandler cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Combine(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._StateChanged, ((EventHandler)handlers), cur);
			} while ((object)v != (object)cur);
		}

		public void RemoveStateChangedHandler(EventHandler value)
		{
			var v = this._StateChanged;
			EventHandler cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Remove(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._StateChanged, ((EventHandler)handlers), cur);
			} while ((object)v != (object)cur);
		}

		/// <summary>
		/// Signal-strength subscribers. OnSignalStrengthChanged_OnReportingSignalStrengthChanged
		/// queries the device only while this list is non-null.
		/// </summary>
		public void AddConnectionStatusHandler(EventHandler<ElementEventArgs<uint>> value)
		{
			var v = this._SignalStrengthChanged;
			EventHandler<ElementEventArgs<uint>> cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Combine(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._SignalStrengthChanged, ((EventHandler<ElementEventArgs<uint>>)handlers), cur);
			} while ((object)v != (object)cur);
		}

		public void RemoveConnectionStatusHandler(EventHandler<ElementEventArgs<uint>> value)
		{
			var v = this._SignalStrengthChanged;
			EventHandler<ElementEventArgs<uint>> cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Remove(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._SignalStrengthChanged, ((EventHandler<ElementEventArgs<uint>>)handlers), cur);
			} while ((object)v != (object)cur);
		}

		/// <summary>
		/// SMS-received subscribers. OnSmsStatusEvent raises this event with the storage name and
		/// message index of a new message.
		/// </summary>
		public void AddConnectionStatusHandler(EventHandler<ElementEventArgs<SmsContainerPosition>> value)
		{
			var v = this._SmsReceived;
			EventHandler<ElementEventArgs<SmsContainerPosition>> cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Combine(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._SmsReceived, ((EventHandler<ElementEventArgs<SmsContainerPosition>>)handlers), cur);
			} while ((object)v != (object)cur);
		}

		public void RemoveConnectionStatusHandler(EventHandler<ElementEventArgs<SmsContainerPosition>> value)
		{
			var v = this._SmsReceived;
			EventHandler<ElementEventArgs<SmsContainerPosition>> cur;

			do
			{
				cur = v;
				var handlers = System.Delegate.Remove(cur, value);
				v = System.Threading.Interlocked.CompareExchange(ref this._SmsReceived, ((EventHandler<ElementEventArgs<SmsContainerPosition>>)handlers), cur);
			} while ((object)v != (object)cur);
		}

		/// <summary>
		/// Requires a parameterless constructor so each tracker type can be created generically,
		/// and registers the instance before returning it.
		/// </summary>
		private T CreateAndRegisterTracker<T>() where T : ConnectionEventSourceBase, new ()
		{
			var result = new T();
			this.GetServices().Add(result);

			return result;
		}

		/// <summary>
		/// Stores the id first, then pushes it to each tracker in creation order, so calling this
		/// again switches all of them to the new interface. It does not check that the interface
		/// exists; InterfaceExists does that.
		/// </summary>
		public void SelectInterface(string interfaceId)
		{
			this.SetInterfaceId(interfaceId);

			foreach (var item in this.GetServices())
			{
				item.SourceName(interfaceId);
			}

			TraceWriter.WriteFormattedLine(
				TraceWriterLevel.Information, 
				DiagnosticSwitches.MobileBroadband,
				"Managed interface set: {0}",
				interfaceId);
		}
		
		/// <summary>
		/// Returns false for a null or empty path, for a null lookup result, and when the lookup
		/// throws COMException. Any other exception propagates.
		/// </summary>
		public bool InterfaceExists(string devicePath)
		{
			try
			{
				if (string.IsNullOrEmpty(devicePath))
				{
					return false;
				}

				return (this.GetInterfaceManager().GetInterface(devicePath) != null);
			}
			catch (COMException)
			{
				return false;
			}
		}

		/// <summary>
		/// Checks run from cheapest to most involved. No id or no interface gives NotInitialized.
		/// Emergency mode or a radio turned off gives Unavailable. Otherwise the state is read from
		/// the connection. Any COMException on the way is logged and also reported as Unavailable.
		/// </summary>
		public ConnectionState GetConnectionState(out uint activationStateError)
		{
			// Set before any check so every return, including the exception path, leaves it
			// defined. It is overwritten only when a connection is actually read.
			activationStateError = 0;

			try
			{
				if (string.IsNullOrEmpty(this.GetInterfaceId()))
				{
					return ConnectionState.NotInitialized;
				}

				var device = this.GetInterfaceManager().GetInterface(this.GetInterfaceId());

				if (device == null)
				{
					return ConnectionState.NotInitialized;
				}

				if (IsDeviceUnavailable(device))
				{
					return ConnectionState.Unavailable;
				}

				var connection = device.GetConnection();
				return MobileBroadbandManager.ReadConnectionState(connection, out activationStateError);
			}
			catch (COMException exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadbandConnection, exception);

				return ConnectionState.Unavailable;
			}
		}

		/// <summary>
		/// Casts the interface object to IMbnRadio, which relies on the same COM object exposing
		/// both interfaces. Either the hardware radio or the software radio being off is enough to
		/// count as unavailable.
		/// </summary>
		private static bool IsDeviceUnavailable(IMbnInterface device)
		{
			if (device.InEmergencyMode())
			{
				return true;
			}

			var radioDevice = (IMbnRadio)device;
			return (radioDevice.HardwareRadioState == MBN_RADIO.MBN_RADIO_OFF)
				|| (radioDevice.SoftwareRadioState == MBN_RADIO.MBN_RADIO_OFF);
		}

		/// <summary>
		/// Static and internal, so it can be used with any connection object. The second out value
		/// of GetConnectionState is read and then discarded. Only the activation state is mapped,
		/// and the network error code is returned through activationStateError.
		/// </summary>
		internal static ConnectionState ReadConnectionState(IMbnConnection connection, out uint activationStateError)
		{
			activationStateError = 0;

			try
			{
				if (connection == null)
				{
					return ConnectionState.NotInitialized;
				}

				string authenticationContext;
				MBN_ACTIVATION_STATE mobileBroadbandActivationState;
				connection.GetConnectionState(out mobileBroadbandActivationState, out authenticationContext);

				activationStateError = connection.GetActivationNetworkError();

				return mobileBroadbandActivationState.ToDashboardEntity();
			}
			catch (COMException exception)
			{
				TraceWriter.WriteException(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadbandConnection, exception);

				return ConnectionState.Unavailable;
			}
		}

		/// <summary>
		/// Returns 1 when no interface is selected, 2 when the interface has no connection object,
		/// and 0 once the request has been issued. It does not wait for the connection to complete.
		/// </summary>
		public uint Connect(MBNProfile preferencies)
		{
			var device = this.GetInterface();

			if (device == null)
			{
				return 1;
			}

			// Overwrites SubscriberID on the caller's profile object with the SIM's value before
			// serialising, so the caller sees the change afterwards.
			var subscriberInformation = device.GetSubscriberInformation();
			preferencies.SubscriberID = subscriberInformation.SubscriberID;

			IMbnConnection connection;
			uint connectError = this.GetConnection(device, out connection);

			if (connectError != 0)
			{
				return connectError;
			}

			var preferenciesFile = SerializeText(preferencies);

            TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadbandConnection, 
                "Connection profile: {0}",
                preferenciesFile);

			uint connectionRequestId;
			// Temporary-profile mode passes the XML itself instead of a stored profile name. The
			// request id is dropped, so the outcome must be observed through the connection events
			// or GetConnectionState.
			connection.Connect(MBN_CONNECTION_MODE.MBN_CONNECTION_MODE_TMP_PROFILE, preferenciesFile, out connectionRequestId);

			return 0;
		}

        /// <summary>
        /// Needs no separate null check: GetConnection returns 1 for a null interface and 2 when
        /// there is no connection object, and both codes are passed back.
        /// </summary>
        public uint Disconnect()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadbandConnection, "Disconnecting...");

            var device = this.GetInterface();

            IMbnConnection connection;
            uint connectError = this.GetConnection(device, out connection);

            if (connectError != 0)
            {
                return connectError;
            }

            uint connectionRequestId;
            connection.Disconnect(out connectionRequestId);

            return 0;
        }

		/// <summary>
		/// Returns null when no interface id is set, unlike the callers of GetInterface&lt;T&gt;,
		/// which throw.
		/// </summary>
		public IMbnConnectionProfile[] GetConnectionProfiles2()
		{
			var device = this.GetInterface();

			if (device == null)
			{
				return null;
			}

			return (IMbnConnectionProfile[])this.GetProfileManager().GetConnectionProfiles(device);
		}

		/// <summary>
		/// Serializes the profile to XML.
		/// </summary>
        /// <param name="source">The object to serialize.</param>
        /// <returns>The serialized object.</returns>
		private static string SerializeText(MBNProfile source)
		{
			return XmlSerializerHelper.SerializeText(source);
		}

		/// <summary>
		/// Gets the mobile broadband interface.
		/// </summary>
		/// <returns>
		/// The mobile broadband interface.
		/// </returns>
		private IMbnInterface GetInterface()
		{
			// This lookup does not throw for a missing id. A failing manager lookup is not caught
			// here either, so callers that need a fallback must catch it themselves.
			if (string.IsNullOrEmpty(this.GetInterfaceId()))
			{
				return null;
			}

			return this.GetInterfaceManager().GetInterface(this.GetInterfaceId());
		}

		/// <summary>
		/// Throwing lookup used by most device queries. A missing device becomes
		/// SimGeneralException, and T is obtained by casting the COM interface object. Any failure
		/// in the try block, including a lookup COMException or an invalid cast, first raises the
		/// availability event so subscribers can react to a vanished device, then is rethrown
		/// unchanged.
		/// </summary>
		private T GetInterface<T>()
		{
			try
			{
				var device = this.GetInterface();

				if (device == null)
				{
					throw new SimGeneralException(ErrorMessages.DeviceNotFound);
				}

				return (T)device;
			}
			catch
			{
				// Cannot found the device, the controller might have a disconnected device
				if (this._InterfaceAvailabilityChanged != null)
				{
					this._InterfaceAvailabilityChanged(this, EventArgs.Empty);
				}

				throw;
			}
		}

		/// <summary>
		/// Status codes match Connect and Disconnect: 1 for no interface, 2 for no connection
		/// object, 0 when the connection was obtained.
		/// </summary>
		private uint GetConnection(IMbnInterface mobileBroadbandInterface, out IMbnConnection connection)
		{
			connection = null;

			if (mobileBroadbandInterface == null)
			{
				return 1;
			}

			connection = mobileBroadbandInterface.GetConnection();

			if (connection == null)
			{
				return 2;
			}

			return 0;
		}

		public void Dispose()
		{
			// Disposes the trackers, then suppresses finalisation of this instance.
			this.DisposeServices(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases COM wrappers.
		/// </summary>
		/// <param name="disposing">Value indicating whether we are disposing manually or from within garbage collection.</param>
		protected void DisposeServices(bool disposing)
		{
			// Disposes each tracker in _Operations in creation order.
			foreach (var c in this.GetServices())
			{
				c.Dispose();
			}
		}

		/// <summary>
		/// Throws through GetInterface&lt;T&gt; when no device is present. Unlike the PIN paths, it
		/// makes no SIM-inserted check.
		/// </summary>
		internal IMbnSubscriberInformation GetSubscriberInformation()
		{
			var wwanInterface = this.GetInterface<IMbnInterface>();

			return wwanInterface.GetSubscriberInformation();
		}

		internal MBN_INTERFACE_CAPS GetInterfaceCapability()
		{
			var wwanInterface = this.GetInterface<IMbnInterface>();

			return wwanInterface.GetInterfaceCapability();
		}

		/// <summary>
		/// Fetches the device with a SIM check, then issues an asynchronous PIN-state request
		/// through the waiter. The returned MBN_PIN_INFO is mapped into the dashboard's PinInfo.
		/// </summary>
		public PinInfo GetPinInfo()
		{
			var wwanInterface = this.GetWirelessWanDevice();
		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting pin info...");
			var pinManagement = (IMbnPinManager)wwanInterface;

			object info;
			// GetPinState matches the Checker signature directly. The success flag is ignored, and
			// only the waiter's result object decides the outcome: a null result becomes
			// SimPasswordException.
			this.CheckForTimeout(pinManagement.GetPinState, Timeouts.Default.PinRequest, out info);
			if (info == null)
			{
				throw new SimPasswordException(SimErrorMessages.PinState);
			}

			// The result is unboxed as MBN_PIN_INFO, so the waiter must hand back that struct for
			// a PIN-state request.
			var pinInfo = (MBN_PIN_INFO)info;

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband,
		        "Pin info: State: {0} - Type: {1} - Attempts: {2}",
		        pinInfo.pinState, pinInfo.pinType, pinInfo.attemptsRemaining);

			return this.ToPinInfo(pinInfo);
		}

		/// <summary>
		/// Adds a ready-state check on top of GetInterface&lt;T&gt;. A device reporting that no SIM
		/// is inserted throws SimFailureException, and every other ready state is accepted.
		/// </summary>
		private IMbnInterface GetWirelessWanDevice()
		{
		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting wireless wan device...");
			var device = this.GetInterface<IMbnInterface>();

			var state = device.GetReadyState();
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Ready state:{0}", state);

			if (state == MBN_READY_STATE.MBN_READY_STATE_SIM_NOT_INSERTED)
			{
				throw new SimFailureException();
			}

			return device;
		}

		/// <summary>
		/// The PIN is masked before logging. The anonymous delegate captures pin, so Enter is
		/// issued only when CheckPinForTimeout calls it, after the attempts baseline has been read.
		/// </summary>
		public bool VerifyPin(string pin)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Unlocking pin '{0}'...", TraceWriter.Mask(pin));
			var wwanPin = this.GetPin();
			var request = new Checker(delegate(out uint requestId)
			{
				wwanPin.Enter(pin, out requestId);
			});

			var result = this.CheckPinForTimeout(
				request,
				Timeouts.Default.PinRequest);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		/// <summary>
		/// Same flow as VerifyPin, with both PINs masked in the log and both captured for the
		/// Change request.
		/// </summary>
		public bool ChangePin(string oldPin, string newPin)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Changing pin '{0}' to '{1}'...", TraceWriter.Mask(oldPin), TraceWriter.Mask(newPin));
			var wwanPin = this.GetPin();
			var request = new Checker(delegate(out uint requestId)
			{
				wwanPin.Change(oldPin, newPin, out requestId);
			});

			var result = this.CheckPinForTimeout(
				request,
				Timeouts.Default.PinRequest);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		/// <summary>
		/// Uses plain CheckForTimeout, unlike the other PIN operations. A rejected PUK therefore
		/// returns false instead of throwing SimIncorrectPinException, and no SIM-inserted check
		/// runs before the request.
		/// </summary>
		public bool UnblockPin(string puk, string newPin)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Unblocking pin '{0}' to '{1}'...", TraceWriter.Mask(puk), TraceWriter.Mask(newPin));
			var wwanPin = this.GetPin();
			var request = new Checker(delegate(out uint requestId)
			{
				wwanPin.Unblock(puk, newPin, out requestId);
			});

			var result = this.CheckForTimeout(
				request,
				Timeouts.Default.PinRequest);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		/// <summary>
		/// Reads the mode of the PIN1 object synchronously, with no request or waiter involved.
		/// Only the enabled mode returns true.
		/// </summary>
		public bool IsPinEnabled()
		{
		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Is in pin mode?");

			var pin = this.GetPin();
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "pin mode:{0}", pin.PinMode);

			return pin.PinMode == MBN_PIN_MODE.MBN_PIN_MODE_ENABLED;
		}

		public bool EnablePin(string pin)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Enaling pin '{0}'...", TraceWriter.Mask(pin));
			var wwanPin = this.GetPin();
			var request = new Checker(delegate(out uint requestId)
			{
				wwanPin.Enable(pin, out requestId);
			});

			var result = this.CheckPinForTimeout(
				request,
				Timeouts.Default.PinRequest);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		public bool DisablePin(string pin)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Disabling pin '{0}'...", TraceWriter.Mask(pin));
			var wwanPin = this.GetPin();
			var request = new Checker(delegate(out uint requestId)
			{
				wwanPin.Disable(pin, out requestId);
			});

			var result = this.CheckPinForTimeout(
				request,
				Timeouts.Default.PinRequest);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		/// <summary>
		/// Every PIN operation in this class works on PIN1 only.
		/// </summary>
		private IMbnPin GetPin()
		{
			var pinManager = this.GetInterface<IMbnPinManager>();
			return pinManager.GetPin(MBN_PIN_TYPE.MBN_PIN_TYPE_PIN1);
		}

		/// <summary>
		/// Remaining is the attempts count from the device cast to int. State is derived from both
		/// the pin state and the pin type, and Total from the pin state alone.
		/// </summary>
		private PinInfo ToPinInfo(MBN_PIN_INFO wwanPinInfo)
		{
			var result = new PinInfo();
			result.State = wwanPinInfo.pinState.ToLockState(wwanPinInfo.pinType);
			result.Remaining = (int)wwanPinInfo.attemptsRemaining;
			result.Total = wwanPinInfo.pinState.ToTotalRetries();

			return result;
		}

		/// <summary>
		/// Issues a PIN request and waits for it like CheckForTimeout, but first records the
		/// remaining attempts so a wrong PIN can be reported as an exception rather than a plain
		/// false.
		/// </summary>
		private bool CheckPinForTimeout(Checker checker, TimeSpan timeout)
		{
			// Read before the request so the attempts counter can be compared afterwards. This
			// call also throws when no SIM is inserted or the PIN state cannot be read.
			var pinInfo = this.GetPinInfo();

			using (var waiter = new ActivationWaiter())
			{
				uint requestId;
				checker(out requestId);
				waiter.ActivationState = requestId;
				waiter.WaitForActivation(timeout);

				// Only a failure with this error code is examined; other failures and timeouts
				// return false. For example, if Remaining was 3 and the result reports 2 attempts
				// left, 2 < 3 and SimIncorrectPinException is thrown. A result in the unblock
				// state throws even when the count did not drop.
				if (!waiter.IsCompletedSuccessfully() && waiter.GetLastErrorCode() == PinFailureErrorCode)
				{
					var resultInfo = (MBN_PIN_INFO)waiter.GetActivationResult();

					if (resultInfo.attemptsRemaining < pinInfo.Remaining || resultInfo.pinState == MBN_PIN_STATE.MBN_PIN_STATE_UNBLOCK)
					{
						throw new SimIncorrectPinException();
					}
				}

				return waiter.IsCompletedSuccessfully();
			}
		}

		/// <summary>
		/// Returns the access string of the first provisioned context of internet type, or an empty
		/// string when there is none. The log text calls this value a network provider id.
		/// </summary>
		internal string GetInternetAccessString()
		{
		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting network provider id...");

			var context = this.GetInterface<IMbnConnectionContext>();

			var contexts = (MBN_CONTEXT[])context.GetProvisionedContexts();

			foreach (var mobileBroadbandContext in contexts)
			{
				if (mobileBroadbandContext.contextType == MBN_CONTEXT_TYPE.MBN_CONTEXT_TYPE_INTERNET)
				{
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Network provider id: {0}", mobileBroadbandContext.accessString);
					return mobileBroadbandContext.accessString;
				}
			}

		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "No network provider id found.");
			return string.Empty;
		}

		/// <summary>
		/// Provisions a single internet context for the home provider and waits up to the
		/// SetContext timeout. It returns whether the request completed successfully.
		/// </summary>
		internal bool ProvisionContext(string network)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Setting network provider id: {0}", network);

			var mobileBroadbandInterface = this.GetInterface<IMbnInterface>();

			// Context id 1 with empty user name and password. Only the access string comes from
			// the caller.
			var context = new MBN_CONTEXT
			              	{
			              		contextID = 1, 
								accessString = network, 
								contextType = MBN_CONTEXT_TYPE.MBN_CONTEXT_TYPE_INTERNET, 
								userName = string.Empty, 
								password = string.Empty
							};
			// The home provider id is read from the interface before the request is issued and
			// captured by the delegate.
			var providerId = mobileBroadbandInterface.GetHomeProvider();
			var context2 = (IMbnConnectionContext)mobileBroadbandInterface;

			Checker request = delegate(out uint requestId)
			{
				context2.SetProvisionedContext(context, providerId.providerID, out requestId);
			};

			var result = this.CheckForTimeout(
				request,
				Timeouts.Default.SetContext);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		internal uint GetSignalStrength()
		{
		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting signal strength...");

			var signal = this.GetInterface<IMbnSignal>();
			var strength = signal.GetSignalStrength();
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Strength: {0}", strength);

			return strength;
		}

		/// <summary>
		/// Re-raises the tracker's signal notification as this class's signal-strength event,
		/// carrying the freshly read value.
		/// </summary>
		private void OnSignalStrengthChanged_OnReportingSignalStrengthChanged(object sender, EventArgs e)
		{
			if (this._SignalStrengthChanged != null)
			{
				// The event args are ignored and the current value is read from the device. If the
				// device is gone, GetInterface<T> raises the availability event, and the exception
				// then leaves this handler.
				var x = GetSignalStrength();
				this._SignalStrengthChanged(this, new ElementEventArgs<uint>(x));
			}
		}

		/// <summary>
		/// Combines register mode, provider ID and access technology. Name is filled from the
		/// provider ID, not the provider name that GetProviderName returns.
		/// </summary>
		internal BrutNetworkInfo GetNetworkInfo()
		{
			TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting network mode...");

			var registration = this.GetInterface<IMbnRegistration>();
			var mode = registration.GetRegisterMode();
			var networkName = registration.GetProviderID();

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Mode: {0}; {1}", mode, networkName);

			var netTech = GetAccessTechno(registration);
					
			var result = new BrutNetworkInfo();
			result.Mode = mode.ToDashboardEntity();
			result.AccessTechno = netTech;
			result.Name = networkName;

			return result;
		}

		internal MobileAccessTechnology GetAccessTechnology()
		{
			TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting access technologies...");

			var registration = this.GetInterface<IMbnRegistration>();
			
			return GetAccessTechno(registration);
		}

		/// <summary>
		/// Maps the current data class first. If that maps to UNKNOWN, it falls back to the set of
		/// available data classes, so a device without a current class still reports what it
		/// supports.
		/// </summary>
		private static MobileAccessTechnology GetAccessTechno(IMbnRegistration registration)
		{
			var dataClass = registration.GetCurrentDataClass();
			var accessTechnoInBrut = dataClass.ToAccessTecnhnology();
			var accessTechnoInDorlato = accessTechnoInBrut;
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband,
		        "Current data class: {0}:{1}; {2}",
		        dataClass, (NetworkTechnology)dataClass, accessTechnoInDorlato);

			if (accessTechnoInDorlato == MobileAccessTechnology.UNKNOWN)
			{
				dataClass = registration.GetAvailableDataClasses();
				accessTechnoInBrut = dataClass.ToAccessTecnhnology();
				accessTechnoInDorlato = accessTechnoInBrut;
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband,
					"Available data class: {0}:{1}; {2}",
					dataClass, (NetworkTechnology)dataClass, accessTechnoInDorlato);
			}
					
			return accessTechnoInDorlato;
		}

		internal string GetProviderName()
		{
			TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting registration network name...");

			var registration = this.GetInterface<IMbnRegistration>();
			var networkName = registration.GetProviderName();
			
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "{0}", networkName);

			return networkName;
		}

		internal RegistrationState GetRegistrationState()
		{
		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting registration state...");

			var registration = this.GetInterface<IMbnRegistration>();
			var state = registration.GetRegisterState();
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Registration state: {0}", state);

			return state.ToRegistrationState();
		}

		/// <summary>
		/// Passes no provider id in either mode. The technology choice is mapped to a data class
		/// and sent as the preferred class.
		/// </summary>
		internal bool SetRegistration(bool automatic, MobileAccessTechnologyChoice technology)
		{
			var networkMode = automatic ? MBN_REGISTER_MODE.MBN_REGISTER_MODE_AUTOMATIC : MBN_REGISTER_MODE.MBN_REGISTER_MODE_MANUAL;
			var preferredDataClass = technology.ToDataClass();

			return this.SetNetworkMode(networkMode, null, preferredDataClass);
		}

		/// <summary>
		/// Shared by SetRegistration and RegisterOperator. It issues SetRegisterMode and waits up
		/// to the registration-preference timeout.
		/// </summary>
		private bool SetNetworkMode(MBN_REGISTER_MODE modeMustBe, string idMustBe, NetworkTechnology technologyMustBe)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Setting network registration mode: '{0}' - '{1}' - '{2}'", modeMustBe, idMustBe, technologyMustBe);

			var registration = this.GetInterface<IMbnRegistration>();

			Checker request = delegate(out uint requestId)
			{
				// The enum value is cast to uint and passed as the data class bits.
				registration.SetRegisterMode(modeMustBe, idMustBe, (uint)technologyMustBe, out requestId);
			};

			var result = this.CheckForTimeout(
				request,
				Timeouts.Default.SetRegistrationPreference);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		/// <summary>
		/// Re-raised with this manager as sender, passing the tracker's args through unchanged.
		/// </summary>
		private void OnRegistrationChanged(object sender, EventArgs args)
		{
			if (this._RegistradionStateChanged != null)
			{
				this._RegistradionStateChanged(this, args);
			}
		}

		private void OnStateChanged(object sender, EventArgs args)
		{
			if (this._StateChanged != null)
			{
				this._StateChanged(this, args);
			}
		}

		/// <summary>
		/// The scan result is only logged. The visible-provider list is read afterwards even when
		/// the scan failed or timed out.
		/// </summary>
		internal IList<NetworkOperator> ScanOperators(IDictionary<int, string> networkOperator)
		{
			this.ScanNetworks();

			return this.GetAvailableNetworks(networkOperator);
		}

		private void ScanNetworks()
		{
			var mobileBroadbandInterface = this.GetInterface<IMbnInterface>();

		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Scanning networks...");

			var result = this.CheckForTimeout(
				mobileBroadbandInterface.ScanNetwork,
				Timeouts.Default.NetworkScan);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);
		}

		/// <summary>
		/// Builds one NetworkOperator per visible provider whose ID parses as an integer, naming it
		/// from the caller's dictionary where possible.
		/// </summary>
		private IList<NetworkOperator> GetAvailableNetworks(IDictionary<int, string> networkOperator)
		{
			var mobileBroadbandInterface = this.GetInterface<IMbnInterface>();

			uint visibleCount;
			// visibleCount is not used; the array length sizes the result list.
			var visibleProviders = (MBN_PROVIDER[])mobileBroadbandInterface.GetVisibleProviders(out visibleCount);
			var networks = new List<NetworkOperator>(visibleProviders.Length);

			foreach (var visibleProvider in visibleProviders)
			{
				int code;

				// Providers whose ID is not an integer are skipped entirely, because the numeric
				// code is the key for both the dictionary and the operator.
				if (int.TryParse(visibleProvider.providerID, out code))
				{
					var element = new NetworkOperator() { Code = code };
					
					string name;

					// The name comes from the dictionary first, then the provider name, then the
					// raw ID. For example, ID "20801" with no dictionary entry and an empty
					// provider name is named "20801".
					if (!networkOperator.TryGetValue(code, out name))
					{
						name = visibleProvider.providerName;

						if (string.IsNullOrEmpty(name))
						{
							name = visibleProvider.providerID;
						}
					}

					element.Name = name;
					element.Status = visibleProvider.providerState.ToProviderStatus();
					
					var technologies = visibleProvider.dataClass.ToMobileAccessTechnologies();

					// With no mapped technologies, CurrentTechnology is UNKNOWN and nothing is
					// added to Technologies. Otherwise the first mapped technology becomes the
					// current one and all of them are added.
					if (technologies.Count == 0)
					{
						element.CurrentTechnology = MobileAccessTechnology.UNKNOWN;
					}
					else
					{
						element.CurrentTechnology = technologies[0];
						element.Technologies.AddRange(technologies);
					}

					networks.Add(element);
				}
			}

			return networks;
		}

		/// <summary>
		/// Registers manually using the decimal code as the provider id. The bool result of
		/// SetNetworkMode is discarded, while exceptions from the lookup still propagate.
		/// </summary>
		internal void RegisterOperator(int code, MobileAccessTechnology technology)
		{
			var technologyParsedForBroadbandInterface = technology.ToDataClass();
			this.SetNetworkMode(MBN_REGISTER_MODE.MBN_REGISTER_MODE_MANUAL, code.ToString(), technologyParsedForBroadbandInterface);
		}

		/// <summary>
		/// True selects PDU and false selects text.
		/// </summary>
		public bool SetSmsTextMode(bool isSmsPdu)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Is pdu mode ? '{0}'.", isSmsPdu);

			var sms = this.GetInterface<IMbnSms>();

			var currentConfiguration = sms.GetSmsConfiguration();

			var smsFormat = isSmsPdu ?  MBN_SMS_FORMAT.MBN_SMS_FORMAT_PDU : MBN_SMS_FORMAT.MBN_SMS_FORMAT_TEXT;

			// Returns true without issuing a request when the format already matches, so repeated
			// calls cost no device round trip.
			if (currentConfiguration.SmsFormat == smsFormat)
			{
				return true;
			}

			currentConfiguration.SmsFormat = smsFormat;

			var request = new Checker(delegate(out uint configurationId)
			{
				sms.SetSmsConfiguration(currentConfiguration, out configurationId);
			});

			var result = this.CheckForTimeout(
				request,
				Timeouts.Default.SmsConfiguration);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		internal string GetSmsStorageName()
		{
			return GlobalSettings.Default.SmsStorageName;
		}

		/// <summary>
		/// MaximumSms is taken from MaxMessageIndex of the device configuration. The name comes
		/// from settings, not from the device.
		/// </summary>
		internal SmsStorage GetSmsStorage()
		{
			TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting sms stroage...");

			var sms = this.GetInterface<IMbnSms>();
			var configuration = sms.GetSmsConfiguration();

			var result = new SmsStorage()
			{
				Name = GetSmsStorageName(),
				MaximumSms = (int)configuration.MaxMessageIndex
			};

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "'{0}': {1}.", result.Name, result.MaximumSms);

			return result;
		}

		internal IList<SmsContainer> ReadAllSms()
		{
			// The ALL flag ignores messageIndex, which stays at its default.
			var filter = new MBN_SMS_FILTER()
							{
								flag = MBN_SMS_FLAG.MBN_SMS_FLAG_ALL
							};

			return this.GetSmsStorageContents(filter, Timeouts.Default.ReadAllSms);
		}

		/// <summary>
		/// Reads by index with the INDEX filter and returns the first message found, or null when
		/// the read returns none.
		/// </summary>
		internal SmsContainer ReadSms(int smsIndex)
		{
			var filter = new MBN_SMS_FILTER()
			{
				flag = MBN_SMS_FLAG.MBN_SMS_FLAG_INDEX,
				messageIndex = (uint)smsIndex
			};

			var sms = this.GetSmsStorageContents(filter, Timeouts.Default.ReadSms);

			if (sms.Count > 0)
			{
				return sms[0];
			}

			return null;
		}

		/// <summary>
		/// Runs an SmsRead through the waiter and converts the returned message array into
		/// SmsContainer entities.
		/// </summary>
		private IList<SmsContainer> GetSmsStorageContents(MBN_SMS_FILTER filter, TimeSpan timeout)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting sms stroage: {0}, {1}", filter.flag, filter.messageIndex);

			var sms = this.GetInterface<IMbnSms>();

			// Always reads in PDU format, and the same format is passed to the conversion below.
			var smsType = MBN_SMS_FORMAT.MBN_SMS_FORMAT_PDU;

			Checker request = delegate(out uint querryId)
							{
								sms.SmsRead(ref filter, smsType, out querryId);
							};

			object result;
			// The success flag is ignored; a null result throws SimGeneralException.
			this.CheckForTimeout(
				request,
				timeout,
				out result);

			if (result == null)
			{
				throw new SimGeneralException(SimErrorMessages.ReadingSms);
			}

			// The activation result must be an SmsSendParameters for an SMS read, since it is cast
			// without a check.
			var wwanSms = (SmsSendParameters)result;

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "{0} sms found in position '{1}' to '{2}'", wwanSms.Parameters().Length, wwanSms.SmsFormat(), wwanSms.DeliveryReport());

			var container = wwanSms.Parameters().ToDashboardEntityList(smsType);

			foreach (var sms1 in container)
			{
			    // Each message's index, PDU and state is written at Information level.
			    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Content of sms: [{0}]\r\n{1}\r\n{2}", sms1.Index, sms1.Pdu, sms1.State);
			}

			return container;
		}

		/// <summary>
		/// size is passed to SmsSendPdu as a byte, so it must lie between 0 and 255. A failed or
		/// timed-out send throws SimMessageUnsentException instead of returning false.
		/// </summary>
		internal void SendSms(string pdu, int size)
		{
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Saving sms: '{0}' : {1}.", pdu, size);

			var sms = this.GetInterface<IMbnSms>();

			var request = new Checker(delegate(out uint sendId)
			{
				sms.SmsSendPdu(pdu, (byte)size, out sendId);
			});

			var result = this.CheckForTimeout(
				request,
				Timeouts.Default.SendSms);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			if (!result)
			{
				throw new SimMessageUnsentException();
			}
		}

		internal void StoreSms(Sms sms)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Deletes one message by index, waiting up to the SendSms timeout.
		/// </summary>
		internal bool DeleteSms(int messageIndex)
		{
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Deleting sms: {0}.", messageIndex);

			var sms = this.GetInterface<IMbnSms>();

			var filter = new MBN_SMS_FILTER()
			{
				flag = MBN_SMS_FLAG.MBN_SMS_FLAG_INDEX,
				messageIndex = (uint)messageIndex
			};

			Checker request = delegate(out uint deleteId)
			{
				sms.SmsDelete(ref filter, out deleteId);
			};

			var result = this.CheckForTimeout(
				request,
				Timeouts.Default.SendSms);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		/// <summary>
		/// Read synchronously from the current SMS configuration.
		/// </summary>
		internal string GetServiceCenterAddress()
		{
		    TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Getting service center number");
			var sms = this.GetInterface<IMbnSms>();
			var configuration = sms.GetSmsConfiguration();
		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Service center number: {0}", configuration.ServiceCenterAddress);
			return configuration.ServiceCenterAddress;
		}

		/// <summary>
		/// The sender is cast to IMbnSms, so the SMS tracker must raise this event with the SMS
		/// interface as sender. The status is queried even when nobody is subscribed.
		/// </summary>
		private void OnSmsStatusEvent(object sender, EventArgs e)
		{
			var smsApi = (IMbnSms)sender;
			MBN_SMS_STATUS_INFO smsStatusInfo;
			smsApi.GetSmsStatus(out smsStatusInfo);
			var flag = (MBN_SMS_STATUS_FLAG)smsStatusInfo.flag;
			// Bit test on the status flags: a value that has the new-message bit set together with
			// other bits still raises the event, and a value without it raises nothing.
			if (_SmsReceived != null && ((flag & MBN_SMS_STATUS_FLAG.MBN_SMS_FLAG_NEW_MESSAGE) == MBN_SMS_STATUS_FLAG.MBN_SMS_FLAG_NEW_MESSAGE))
			{
				var smsPosition = new SmsContainerPosition
					{
						StorageName = this.GetSmsStorageName(),
						Index = (int)smsStatusInfo.messageIndex
					};
				_SmsReceived(this, new ElementEventArgs<SmsContainerPosition>(smsPosition));
			}
		}

		/// <summary>
		/// Turning the radio on while the hardware radio is off throws a fatal exception. Turning
		/// it off is always attempted. If the software state already matches the request, it
		/// returns true without sending anything.
		/// </summary>
		internal bool SetRadioState(bool enable)
		{
			var device = this.GetInterface<IMbnRadio>();

			if (enable && device.HardwareRadioState == MBN_RADIO.MBN_RADIO_OFF)
			{
				var ex = new SimGeneralException(ErrorMessages.RadioOffCannotOpen);
				ex.IsFatal = true;
				throw ex;
			}
			var state = enable ? MBN_RADIO.MBN_RADIO_ON : MBN_RADIO.MBN_RADIO_OFF;

			if (state == device.SoftwareRadioState)
			{
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Already in state '{0}'", state);
				return true;
			}

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.MobileBroadband, "Setting state '{0}'...", state);
			Checker request = delegate(out uint requestId)
			{
				device.SetSoftwareRadioState(state, out requestId);
			};

			// The wait reuses the SmsConfiguration timeout value.
			var result = this.CheckForTimeout(
				request,
				Timeouts.Default.SmsConfiguration);

		    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.MobileBroadband, "Result: {0}", result);

			return result;
		}

		/// <summary>
		/// Creates a fresh ActivationWaiter per call and disposes it afterwards. The checker issues
		/// the request and yields its id, which is handed to the waiter before waiting up to the
		/// timeout. It returns whether the request completed successfully.
		/// </summary>
		private bool CheckForTimeout(Checker checker, TimeSpan timeout)
		{
			using (var waiter = new ActivationWaiter())
			{
				uint requestId;
				checker(out requestId);
				waiter.ActivationState = requestId;
				waiter.WaitForActivation(timeout);
				return waiter.IsCompletedSuccessfully();
			}
		}

		private bool CheckForTimeout(Checker checker, TimeSpan timeout, out object parameters)
		{
			using (var waiter = new ActivationWaiter())
			{
				uint requestId;
				checker(out requestId);
				waiter.ActivationState = requestId;
				waiter.WaitForActivation(timeout);
				// The result object is taken whether or not the request succeeded, so callers
				// decide from it, and some ignore the returned flag.
				parameters = waiter.GetActivationResult();

				return waiter.IsCompletedSuccessfully();
			}
		}

		/// <summary>
		/// Matches the asynchronous Mobile Broadband calls that report their request id through an
		/// out parameter, letting CheckForTimeout issue any of them uniformly.
		/// </summary>
		private delegate void Checker(out uint querryId);
	}
}
