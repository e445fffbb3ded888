/*
 * Connection states, events and error codes, and ConnectionStatus, which wraps one state with
 * optional error details. FromLinkState folds the finer link states of the DashBoard namespace
 * into the few states a status uses. Equality and hashing on a status look only at its state, so
 * two statuses with different errors compare equal.
 */
using System;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Members take consecutive numbers from 0 in order, so inserting one renumbers every member
    /// after it. CONNECTED and Disconnecting share the numbers of Connected and
    /// DisconnectionRequested, so ToString on such a value may give either name.
    /// </summary>
    public enum ConnectionState
    {
        AuthIdRequired,
        AuthIdProvision,
        Error,
        Unconnected,
        Connected,
        AuthFailed,
        Connecting,
        ChangingTo3G,
        ChangingToWifi,
        NoSignal,
        InvalidSim,
        NotSupported,
        WrongChange,
        InSwitching3G,
        SwitchingToWifiToPermitCheckingInternet,
        UnconnectedSilent,
        DisconnectedAuto,
        ManualDisconnected,
        Aborted,

        // States of the VPN clients: disconnected, a disconnection asked and not yet done, a
        // disconnection that left part of the tunnel up, a client installed but turned off.
        Disconnected,
        DisconnectionRequested,
        PartiallyDisconnected,
        InstalledButDisabled,

        // The name the client's IsConnectedConverter uses.
        CONNECTED = Connected,
        Disconnecting = DisconnectionRequested
    }

    public enum ConnectionEvent
    {
        GoUnconnected,
        GoConnected,
        GoConnecting,
        GoChangingTo3G,
        GoChangingToWifi,
        GoNoSignal,
        GoInvalidSim,
        GoDisconnecting,
        GoAuthFailed,
        GoAuthIdRequired,
        GoAuthIdProvision,
        GoChanging3GPaused,
        Go3GChangePauseCancelled,
        GoNotSupported,
        GoWrongChange,
        GoInSwitching3G,
        GoSwitchingToWifiToPermitCheckingInternet,
        GoInternetChecked,
        GoUnconnectedSilent,
        GoDisconnectedAuto,
        GoManualDisconnected,

    }

    #region BetterAppHelper VPNErrors

    /// <summary>
    /// Each member's value is its position, not the number in its name: Error634 is 0 and
    /// ErrorOther is 13.
    /// </summary>
    public enum ConnectionErrorType
    {
        Error634,
        Error791,
        Error619,
        Error818,
        Error633,
        Error784,
        Error680,
        Error628,
        Error645,
        Error769,
        Error811,
        Error735,
        Error50,
        ErrorOther
    }

    /// <summary>
    /// Several of these numbers also appear in KnownRasErrors under other names, such as 619, 628,
    /// 633 and 680. HardwareFailure and HardwareFailure2 are two distinct codes.
    /// </summary>
    public static class ConnectionManagementErrorCode
    {
        public const int NoDialtone = 680;
        public const int InvalidPort = 633;
        public const int ConnectionTerminatedUnexpectedly = 628;
        public const int LinkTerminated = 734;
        public const int PppNegotiationfailed = 651;
        public const int CannotOpenPort = 631;
        public const int HardwareFailure = 692;
        public const int HardwareFailure2 = 644;
        public const int PortDisconnected = 619;
    }

    #endregion

    public class ConnectionStatus
    {
        /// <summary>
        /// A status built with no state starts Unconnected.
        /// </summary>
        public ConnectionStatus() :
            this(ConnectionState.Unconnected)
        {
        }

        /// <summary>
        /// The coarser state a status carries for the state a link reports: every step of setting
        /// up is Connecting, a link being taken down still counts as connected, an error stays an
        /// error, and anything else is Unconnected.
        /// </summary>
        public static ConnectionState FromLinkState(DORLATO.DashBoard.Core.BusinessEntities.ConnectionState linkState)
        {
            // The default branch takes every link state not listed, so a link state added later
            // reads as Unconnected until a case is added here.
            switch (linkState)
            {
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Connected:
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Disconnecting:
                    return ConnectionState.Connected;
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Connecting:
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Authenticating:
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Notification:
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.GettingInformation:
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Authenticated:
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Paused:
                    return ConnectionState.Connecting;
                case DORLATO.DashBoard.Core.BusinessEntities.ConnectionState.Error:
                    return ConnectionState.Error;
                default:
                    return ConnectionState.Unconnected;
            }
        }

        public ConnectionStatus(ConnectionState connectionState)
        {
            State = connectionState;
        }

        /// <summary>
        /// Only the constructor sets this, so a status never changes state; ErrorInfo and Exception
        /// stay settable.
        /// </summary>
        public ConnectionState State { get; private set; }

        /// <summary>
        /// What the device reported with the state, when it reported an error; may be null.
        /// </summary>
        public ConnectionErrorInfo ErrorInfo { get; set; }

        public MobileConnectionException Exception { get; set; }

        public bool Is(ConnectionState state)
        {
            return State == state;
        }

        /// <summary>
        /// Compares only State. obj may be another status or a boxed ConnectionState, so
        /// status.Equals(ConnectionState.Connected) is true for a Connected status; null or any
        /// other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ConnectionStatus)
            {
                return ((ConnectionStatus)obj).State == State;
            }

            if (obj is ConnectionState)
            {
                return (ConnectionState)obj == State;
            }

            return false;
        }

        /// <summary>
        /// Hashes only State, matching Equals, so statuses that differ only in their error details
        /// share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return State.GetHashCode();
        }

        public override string ToString()
        {
            // {0} is the exception's ErrorCode widened to long, or -1 without an exception, and
            // {1} is the state. A Connected status with no exception gives "Raw value : -1 -
            // Customed message : Connected".
            return
                "Raw value : {0} - Customed message : {1}".FormatWith(
                    (Exception != null) ? (long)Exception.ErrorCode : -1, State);
        }
    }
}
