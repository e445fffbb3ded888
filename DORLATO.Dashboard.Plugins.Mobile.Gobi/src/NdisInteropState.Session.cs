using System;
using Microsoft.Win32;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.Dashboard.Plugins.Mobile.Gobi.CommandsHelpers.Interop;
using LinkState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;

namespace DORLATO
{
    /// <summary>
    /// The data session through the Gobi API: started with the dial parameters, followed through
    /// the session state callback, stopped by its handle.
    /// </summary>
    internal sealed partial class NdisInteropState : IDisposable
    {
        public void SetInteropHelper(INdisInterop interop)
        {
            _InteropHelper = interop;
        }

        /// <summary>
        /// Registers the session state callback; the delegate is the field the constructor set,
        /// which native code keeps.
        /// </summary>
        public void Initialize()
        {
            uint result = _InteropHelper.SetSessionStateCallback(_NativeConnectionStateCallback);
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "SetSessionStateCallback: " + result);
        }

        public LinkState GetConnectionState(out uint error)
        {
            NdisConnectionState state;
            error = _InteropHelper.GetSessionState(out state);
            return error == 0 ? ToLinkState(state) : LinkState.Unknown;
        }

        /// <summary>
        /// Starts the session; its handle is kept for Disconnect. Returns the API's code, or the
        /// failure reason it gave.
        /// </summary>
        public uint Connect(NdisDialParams parameters)
        {
            NdisConnectionTechnology technology = parameters.Technology;
            AuthenticationMode authentication = parameters.Authentication;
            uint primaryDns = parameters.PrimaryDns, secondaryDns = 0, primaryNbns = 0, secondaryNbns = 0, ipAddress = 0;
            uint sessionId, failureReason;

            uint result = _InteropHelper.StartDataSession2(ref technology, ref primaryDns, ref secondaryDns, ref primaryNbns, ref secondaryNbns,
                parameters.AccessPointName, ref ipAddress, ref authentication, parameters.UserName, parameters.Password, out sessionId, out failureReason);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Sim, "StartDataSession2: {0} (reason {1})", result, failureReason);

            if (result == 0)
            {
                _connectionHandler = sessionId;
            }

            return result;
        }

        public uint Disconnect()
        {
            uint? session = _connectionHandler;
            if (session == null)
            {
                // No session of ours: ask the API to stop whatever it holds.
                return _InteropHelper.StopDataSession(0);
            }

            uint result = _InteropHelper.StopDataSession(session.Value);
            if (result == 0)
            {
                _connectionHandler = null;
            }

            return result;
        }

        /// <summary>
        /// A session being set up is stopped as a set-up one is.
        /// </summary>
        public uint AbortConnect()
        {
            return Disconnect();
        }

        public void Dispose()
        {
            SystemEvents.PowerModeChanged -= _SystemEvents_PowerModeChanged;
        }

        private void _NativeConnectionStateChanged(NdisConnectionState state, uint sessionEndReason)
        {
            if (state == NdisConnectionState.Disconnected)
            {
                _connectionHandler = null;
            }

            RaiseConnectionStateChanged(ToLinkState(state), sessionEndReason);
        }

        /// <summary>
        /// After a resume the session may have ended while asleep: the state is read again.
        /// </summary>
        private void _SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Resume && _InteropHelper != null)
            {
                uint error;
                LinkState state = GetConnectionState(out error);
                RaiseConnectionStateChanged(state, error);
            }
        }

        private void RaiseConnectionStateChanged(LinkState state, uint error)
        {
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                var status = new ConnectionStatus(ConnectionStatus.FromLinkState(state)) { ErrorInfo = error == 0 ? null : NdisConverter.ToConnectionErrorInfo(error) };
                handler(this, new ElementEventArgs<ConnectionStatus>(status));
            }
        }

        private static LinkState ToLinkState(NdisConnectionState state)
        {
            switch (state)
            {
                case NdisConnectionState.Connected: return LinkState.Connected;
                case NdisConnectionState.Disconnected: return LinkState.Disconnected;
                case NdisConnectionState.Authenticating: return LinkState.Authenticating;
                case NdisConnectionState.Suspended: return LinkState.Suspended;
                default: return LinkState.Unknown;
            }
        }
    }
}
