using System;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Common part of the connection helpers that work on a native connection handle. It keeps
    /// the handle of the current connection and whether a connection is wanted, turns native error
    /// codes into ConnectionErrorInfo and exceptions, and raises ConnectionStateChanged and
    /// ErrorOccured. Derived classes dial, hang up and poll the native side.
    /// </summary>
    internal abstract class ConnectionServiceBase : MinimalService, IConnectionHelper, IConnectionService, IService, IDisposable
    {
        private readonly object handleLock = new object();
        private readonly Guid connectionId = Guid.NewGuid();
        private IntPtr connectionHandle;
        private bool connectionRequested;
        private EventHandler<ElementEventArgs<MobileConnectionException>> errorOccured;
        private EventHandler<ElementEventArgs<ConnectionStatus>> connectionStateChanged;

        public event EventHandler<ElementEventArgs<MobileConnectionException>> ErrorOccured
        {
            add
            {
                lock (this.handleLock)
                {
                    this.errorOccured = (EventHandler<ElementEventArgs<MobileConnectionException>>)Delegate.Combine(this.errorOccured, value);
                }
            }
            remove
            {
                lock (this.handleLock)
                {
                    this.errorOccured = (EventHandler<ElementEventArgs<MobileConnectionException>>)Delegate.Remove(this.errorOccured, value);
                }
            }
        }

        /// <summary>
        /// May be raised on a native or pool thread.
        /// </summary>
        public event EventHandler<ElementEventArgs<ConnectionStatus>> ConnectionStateChanged
        {
            add
            {
                lock (this.handleLock)
                {
                    this.connectionStateChanged = (EventHandler<ElementEventArgs<ConnectionStatus>>)Delegate.Combine(this.connectionStateChanged, value);
                }
            }
            remove
            {
                lock (this.handleLock)
                {
                    this.connectionStateChanged = (EventHandler<ElementEventArgs<ConnectionStatus>>)Delegate.Remove(this.connectionStateChanged, value);
                }
            }
        }

        public Guid ConnectionId
        {
            get { return this.connectionId; }
        }

        public abstract Adapter VirtualAdapter { get; }

        public abstract bool CanInteractWithUser { get; set; }

        public abstract bool CanConnectOnError { get; }

        public abstract bool CanDisconnectOnError { get; }

        public abstract bool SupportsAutoConnect { get; }

        public abstract bool SupportsMobileDataSwitch { get; }

        public abstract bool IsAutoConnect();

        public abstract ActionStatus ChangeAutoConnect(bool value);

        public abstract bool IsMobileDataSwitchActivated();

        public abstract ActionStatus ChangeMobileDataSwitch(bool value);

        public abstract Uri GetConfigurationUri();

        public abstract ActionStatus ConnectSync();

        public abstract ActionStatus ConnectAsync();

        public abstract ActionStatus DisconnectSync(TimeSpan timeout);

        public abstract ConnectionStats GetStats();

        public abstract ConnectionState GetConnectionState(out ConnectionErrorInfo connectionErrorInfo);

        /// <summary>
        /// Wraps the error in the exception reported to ErrorOccured and ConnectionStateChanged.
        /// </summary>
        protected abstract MobileConnectionException CreateConnectionException(ConnectionErrorInfo errorInfo);

        /// <summary>
        /// Describes a nonzero native error code.
        /// </summary>
        protected abstract ConnectionErrorInfo CreateErrorInfo(uint errorCode);

        /// <summary>
        /// Reads the state of the connection behind the handle. The handle may be replaced, for
        /// example cleared when the native side no longer knows it.
        /// </summary>
        protected abstract ConnectionState PollConnectionState(ref IntPtr handle, out ConnectionErrorInfo errorInfo);

        /// <summary>
        /// Ends the connection behind the handle and releases the handle.
        /// </summary>
        protected abstract ActionStatus DisconnectHandle(IntPtr handle);

        protected IHelpersFactory GetHelpers()
        {
            return Factory.Instance.Helpers;
        }

        protected IntPtr GetConnectionHandle()
        {
            lock (this.handleLock)
            {
                return this.connectionHandle;
            }
        }

        protected void SetConnectionHandle(IntPtr handle)
        {
            lock (this.handleLock)
            {
                this.connectionHandle = handle;
            }
        }

        /// <summary>
        /// True from a dial until the next hang-up: a connection coming up then is wanted.
        /// </summary>
        protected bool IsConnectionRequested()
        {
            lock (this.handleLock)
            {
                return this.connectionRequested;
            }
        }

        protected void SetConnectionRequested(bool requested)
        {
            lock (this.handleLock)
            {
                this.connectionRequested = requested;
            }
        }

        /// <summary>
        /// Stores the handle that the lookup returns. The lookup runs under the handle lock, so
        /// two refreshes never interleave; it may read or refresh the handle itself.
        /// </summary>
        protected void RefreshConnectionHandle(Function<IntPtr> lookup)
        {
            lock (this.handleLock)
            {
                this.connectionHandle = lookup.Invoke();
            }
        }

        /// <summary>
        /// Null for 0, which is no error.
        /// </summary>
        protected ConnectionErrorInfo GetErrorInfo(uint errorCode)
        {
            if (errorCode == 0)
            {
                return null;
            }
            return this.CreateErrorInfo(errorCode);
        }

        protected void TraceError(uint errorCode)
        {
            ConnectionErrorInfo errorInfo = this.GetErrorInfo(errorCode);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, TraceSwitches.Ras, "{0} error {1}: {2}", new object[] { this.FriendlyName, errorCode, errorInfo != null ? errorInfo.Message : null });
        }

        /// <summary>
        /// Traces the error and raises ErrorOccured with its exception. 0 is no error and reports
        /// nothing.
        /// </summary>
        protected void ReportError(uint errorCode)
        {
            ConnectionErrorInfo errorInfo = this.GetErrorInfo(errorCode);
            if (errorInfo == null)
            {
                return;
            }
            this.TraceError(errorCode);
            this.RaiseErrorOccured(this.CreateConnectionException(errorInfo));
        }

        /// <summary>
        /// Reports a state change of the native connection. An error (with a nonzero handle) or
        /// a connection made while none is requested, as when a dial completes after a hang-up was
        /// asked for, is ended through DisconnectHandle on a pool thread, since the native
        /// callback that reports it must not hang up itself. Otherwise, while a connection is
        /// requested, the handle becomes the current one.
        /// </summary>
        protected void OnConnectionStateChanged(IntPtr handle, ConnectionState state, ConnectionErrorInfo errorInfo)
        {
            MobileConnectionException exception = null;
            bool release;
            if (errorInfo != null)
            {
                exception = this.CreateConnectionException(errorInfo);
                release = handle != IntPtr.Zero;
            }
            else
            {
                release = handle != IntPtr.Zero && state == ConnectionState.Connected && !this.IsConnectionRequested();
                if (!release && handle != IntPtr.Zero && this.IsConnectionRequested())
                {
                    this.SetConnectionHandle(handle);
                }
            }
            if (release)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.ReleaseHandle), handle);
            }
            if (exception != null)
            {
                this.RaiseErrorOccured(exception);
            }
            this.OnConnectionStateChanged(state, errorInfo, exception);
        }

        /// <summary>
        /// Raises ConnectionStateChanged. The exception, when not given, is made from the error
        /// info. An Unknown state (a notification that does not say what changed) is first worked
        /// out by polling the connection.
        /// </summary>
        protected void OnConnectionStateChanged(ConnectionState state, ConnectionErrorInfo errorInfo, MobileConnectionException exception)
        {
            if (state == ConnectionState.Unknown)
            {
                state = this.GetConnectionState(out errorInfo);
                exception = null;
            }
            if (exception == null && errorInfo != null)
            {
                exception = this.CreateConnectionException(errorInfo);
            }
            EventHandler<ElementEventArgs<ConnectionStatus>> handlers;
            lock (this.handleLock)
            {
                handlers = this.connectionStateChanged;
            }
            if (handlers == null)
            {
                return;
            }
            ConnectionStatus status = new ConnectionStatus(ConnectionStatus.FromLinkState(state));
            status.Exception = exception;
            handlers(this, new ElementEventArgs<ConnectionStatus>(status));
        }

        public void Dispose()
        {
            this.Dispose2(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose2(bool disposing)
        {
        }

        private void RaiseErrorOccured(MobileConnectionException exception)
        {
            EventHandler<ElementEventArgs<MobileConnectionException>> handlers;
            lock (this.handleLock)
            {
                handlers = this.errorOccured;
            }
            if (handlers != null)
            {
                handlers(this, new ElementEventArgs<MobileConnectionException>(exception));
            }
        }

        private void ReleaseHandle(object handle)
        {
            try
            {
                this.DisconnectHandle((IntPtr)handle);
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Error, TraceSwitches.Ras, exception);
            }
        }
    }
}
