/*
 * Receives connection notifications from the mobile broadband connection manager's COM connection
 * point, which ComEventSinkBase advises with this object, and turns them into ConnectionStatus
 * events. Connect and disconnect completions and state changes are filtered to the connection
 * whose InterfaceID equals SourceName(). They are then mapped to a link state plus error info and
 * raised through the private ConnectionStateChanged delegate. Connect and disconnect completions
 * also go to RaiseStatusEvent whatever their interface. Handlers are added and removed with
 * lock-free compare-and-swap loops, and the callbacks catch and trace exceptions instead of
 * letting them propagate.
 */
using System;
using System.Collections.Generic;
using MbnApi;
using DORLATO.Dashboard.Core;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Core.BusinessEntities;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Plugins.Mobile.Broadband;
using DORLATO.Dashboard.Plugins.Mobile.Broadband.Properties;

namespace Broadband.Connectivity
{
    /// <summary>
    /// Forwards the events of <see cref="MbnConnectionManagerClass" /> and <see cref="IMbnConnectionEvents" /> as C# events.
    /// </summary>
    internal sealed class ConnectionEventSink : ComEventSinkBase<MbnConnectionManagerClass, IMbnConnectionEvents>, IMbnConnectionEvents, IDisposable
    {
        /// <summary>
        /// Occurs when the connection state changes.
        /// </summary>
        private EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged;

        #region Methods

        /// <summary>
        /// Delegates are immutable, so adding builds a new combined delegate. CompareExchange
        /// stores it only if the field still holds the value it was built from. If another thread
        /// changed the field meanwhile, the returned value differs and the loop retries from it.
        /// Starting from null, the first add stores eventHandler alone.
        /// </summary>
        public void AddConnectionStatusHandler(EventHandler<ElementEventArgs<ConnectionStatus>> eventHandler)
        {
            EventHandler<ElementEventArgs<ConnectionStatus>> initialHandler = this.ConnectionStateChanged;
            EventHandler<ElementEventArgs<ConnectionStatus>> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ElementEventArgs<ConnectionStatus>> combinedHandler = expectedHandler + eventHandler;
                initialHandler = System.Threading.Interlocked.CompareExchange(
                    ref this.ConnectionStateChanged, combinedHandler, expectedHandler );
            } while(initialHandler != expectedHandler);
        }

        /// <summary>
        /// Uses the same retry loop as adding. Removing a handler that is not registered leaves the
        /// list unchanged, and removing the last one sets the field to null.
        /// </summary>
        public void RemoveConnectionStatusHandler(EventHandler<ElementEventArgs<ConnectionStatus>> eventHandler)
        {
            EventHandler<ElementEventArgs<ConnectionStatus>> initialHandler = this.ConnectionStateChanged;
            EventHandler<ElementEventArgs<ConnectionStatus>> expectedHandler;

            do
            {
                expectedHandler = initialHandler;

                EventHandler<ElementEventArgs<ConnectionStatus>> combinedHandler = expectedHandler - eventHandler;
                initialHandler = System.Threading.Interlocked.CompareExchange(
                    ref this.ConnectionStateChanged, combinedHandler, expectedHandler);
            } while(initialHandler != expectedHandler);
        }
        #endregion IExternalEvents

        #region IMbnConnectionEvents Implementation

        public void OnConnectComplete(IMbnConnection MbnConnection, uint InterfaceID, int errorCode)
        {
            try
            {
                if (IsOursMobileConnection(MbnConnection))
                {
                    // A nonzero code listed in ConnectionIgnoredErrorCodes becomes 0, so the
                    // Connected status then carries no error.
                    uint activationErrorCode = GetConnectionErrorCode(MbnConnection, errorCode, GlobalSettings.Default.ConnectionIgnoredErrorCodes);
                    NotifyStateChange(MbnConnection, ConnectionState.Connected, activationErrorCode);
                }
                // Runs for completions on any interface, but is skipped if the state notification
                // above throws, since control jumps to the catch.
                RaiseStatusEvent(MbnConnection, InterfaceID, errorCode);
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadbandConnection, e);
            }
        }

        public void OnConnectStateChange(IMbnConnection MbnConnection)
        {
            try
            {
                if (IsOursMobileConnection(MbnConnection))
                {
                    uint activationError;
                    // The state is re-read from the connection rather than taken from the event,
                    // and it is reported with error code 0.
                    ConnectionState connectionState = MobileBroadbandManager.ReadConnectionState(MbnConnection, out activationError);
                    NotifyStateChange(MbnConnection, connectionState, 0);
                }
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadbandConnection, e);
            }
        }

        public void OnDisconnectComplete(
            IMbnConnection MbnConnection, uint InterfaceID, int errorCode )
        {
            try
            {
                if (IsOursMobileConnection(MbnConnection))
                {
                    uint activationErrorCode = GetConnectionErrorCode(MbnConnection, errorCode, GlobalSettings.Default.DisconnectionIgnoredErrorCodes);
                    // The disconnect path uses its own ignore list,
                    // DisconnectionIgnoredErrorCodes.
                    NotifyStateChange(MbnConnection, ConnectionState.Disconnected, activationErrorCode);
                }
                RaiseStatusEvent(MbnConnection, InterfaceID, errorCode);
            }
            catch (Exception e)
            {
                TraceWriter.WriteException(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadbandConnection, e);
            }
        }

        /// <summary>
        /// Only traced; no event is raised.
        /// </summary>
        public void OnVoiceCallStateChange(IMbnConnection MbnConnection)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadband, "==> ConnectionManager.HandleVoiceCallStateChangeEvent");
        }

        private bool IsOursMobileConnection(IMbnConnection MbnConnection)
        {
            // A null connection never matches, so no state event is raised for it.
            return (MbnConnection != null) && (MbnConnection.InterfaceID == this.SourceName());
        }

        private void NotifyStateChange(IMbnConnection MbnConnection, ConnectionState state, uint errorCode)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.MobileBroadbandConnection, "==> ConnectionManager.NotifyStateChange {0}/{1}", state, errorCode);
            if (this.ConnectionStateChanged != null)
            {
                ConnectionStatus status = new ConnectionStatus(ConnectionStatus.FromLinkState(state))
                                              {
                                                  ErrorInfo = ConnectionHelpers.ToConnectionErrorInfo(errorCode)
                                              };
                // Subscribers receive the COM connection as sender, not this sink.
                this.ConnectionStateChanged(MbnConnection, new ElementEventArgs<ConnectionStatus>(status));
            }
        }

        /// <summary>
        /// Worked cases: errorCode 0 gives 0 without querying the connection. errorCode -2 with a
        /// network error of 0 falls back to (uint)-2, which is 4294967294 under the default
        /// unchecked conversion. If the chosen code is in ignoredErrorCodes, the result is 0, and a
        /// null list ignores nothing.
        /// </summary>
        private static uint GetConnectionErrorCode(IMbnConnection MbnConnection, int errorCode, IList<uint> ignoredErrorCodes)
        {
            if (errorCode == 0)
            {
                return 0;
            }

            uint activationErrorCode = MbnConnection.GetActivationNetworkError();
            if (activationErrorCode == 0)
            {
                activationErrorCode = (uint)errorCode;
            }
            if ((ignoredErrorCodes != null) && ignoredErrorCodes.Contains(activationErrorCode))
            {
                activationErrorCode = (uint)0;
            }

            return activationErrorCode;
        }

        #endregion IMbnConnectionEvents Implementation
    }
}
