/*
 * Drives dial-up connections through the Windows Remote Access Service (RAS) native API: it writes
 * phonebook entries and credentials, dials, hangs up, polls status and reads link statistics. The
 * entry name set through EntryName is the key for every call; changing it re-resolves the live
 * connection handle, which the base class holds and the dial, hang-up, polling and statistics
 * paths read or replace. A wait-handle watcher, started and stopped with the service lifecycle,
 * receives RAS connect and disconnect notifications and turns each one into an Unknown state
 * change for the base class to resolve. Asynchronous dials report progress through a native
 * callback, and native error codes become error info with a message and, for a few codes, a
 * Disconnected state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Interop.Properties;
using DORLATO.Dashboard.Resources.Interop;
using Microsoft.Win32.SafeHandles;
using DORLATO.DashBoard.Core.BusinessEntities;
using ConnectionState = DORLATO.DashBoard.Core.BusinessEntities.ConnectionState;
using ConnectionErrorType = DORLATO.DashBoard.Core.BusinessEntities.ConnectionErrorType;
using SerializableTimeSpan = DORLATO.DashBoard.Core.BusinessEntities.SerializableTimeSpan;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Interop
{
    internal partial class RasConnectionService : ConnectionServiceBase, IConnectionHelper, IConnectionService, IRasHelper, IService, IDisposable
    {
        private readonly object syncRoot;
        /// <summary>
        /// Held in a readonly field so the same delegate instance stays reachable for the life of
        /// the service, which native callbacks require. Passed to RasDial only by ConnectAsync.
        /// </summary>
        private readonly NativeRasApi.RasCallback rasCallback;
        private string entryName;
        /// <summary>
        /// Last entry parameters read or written. GetConnectionProperties and
        /// SetConnectionProperties store it even when the native call failed.
        /// </summary>
        private RasEntryParams rasParams;
        private bool canInteractWithUser;
        private IMonitorHelper monitorHelper;
        private WaitHandleWatcher waitWatcher;
        /// <summary>
        /// Return code of the most recent RasDial, including 0 on success. Only Dial sets it, and
        /// ShouldCreateAdapter reads it.
        /// </summary>
        private uint lastErrorCode;

        public RasConnectionService()
        {
            this.syncRoot = new object();
            // Assigned before the watcher is created, so the field is already set when the
            // constructor finishes.
            this.rasCallback = new NativeRasApi.RasCallback(this.OnRasDialEvent);
            this.SetMonitorHelper(Factory.Instance.SpecificHelpers.CreateMonitorHelper());
            // The watcher gets the registration routine rather than a handle, so it can register
            // whatever wait handle it owns. Its signaled event is wired on the next line and fires
            // OnConnectionNotification.
            this.SetWaitWatcher(new WaitHandleWatcher(new Function<SafeWaitHandle, bool>(this.RegisterConnectionNotification)));
            this.GetWaitWatcher().AddSignaledHandler(new EventHandler(this.OnConnectionNotification));
        }

        public override string FriendlyName
        {
            get
            {
                string name = "Ras";
                return name;
            }
        }

        public string EntryName
        {
            get
            {
                string name = this.entryName;
                return name;
            }
            set
            {
                // SetProperty receives OnEntryNameChanged, which re-resolves the connection handle
                // for the new entry name.
                this.SetProperty<string>("EntryName", ref this.entryName, value, new Procedure<string>(this.OnEntryNameChanged));
            }
        }

        public RasEntryParams GetRasParams()
        {
            RasEntryParams entryParams = this.rasParams;
            return entryParams;
        }

        public void SetRasParams(RasEntryParams entryParams)
        {
            this.rasParams = entryParams;
        }

        public override Adapter VirtualAdapter
        {
            get
            {
                Adapter adapter = null;
                return adapter;
            }
        }

        public override bool SupportsAutoConnect
        {
            get
            {
                bool supported = false;
                return supported;
            }
        }

        public override bool SupportsMobileDataSwitch
        {
            get
            {
                bool supported = false;
                return supported;
            }
        }

        public override bool CanInteractWithUser
        {
            get
            {
                bool canInteract = this.canInteractWithUser;
                return canInteract;
            }
            set
            {
                this.canInteractWithUser = value;
            }
        }

        private IMonitorHelper GetMonitorHelper()
        {
            IMonitorHelper helper = this.monitorHelper;
            return helper;
        }

        private void SetMonitorHelper(IMonitorHelper helper)
        {
            this.monitorHelper = helper;
        }

        public WaitHandleWatcher GetWaitWatcher()
        {
            WaitHandleWatcher watcher = this.waitWatcher;
            return watcher;
        }

        public void SetWaitWatcher(WaitHandleWatcher watcher)
        {
            this.waitWatcher = watcher;
        }

        public uint GetLastErrorCode()
        {
            uint errorCode = this.lastErrorCode;
            return errorCode;
        }

        private void SetLastErrorCode(uint errorCode)
        {
            this.lastErrorCode = errorCode;
        }

        /// <summary>
        /// Both error flags come from RasSettings and are copied into every ConnectionErrorInfo
        /// built by CreateErrorInfo.
        /// </summary>
        public override bool CanConnectOnError
        {
            get
            {
                bool canConnect = RasSettings.Default.CanConnectOnError;
                return canConnect;
            }
        }

        public override bool CanDisconnectOnError
        {
            get
            {
                bool canDisconnect = RasSettings.Default.CanDisconnectOnError;
                return canDisconnect;
            }
        }

        protected override void OnStarted()
        {
            this.GetWaitWatcher().Start();
            base.OnStarted();
        }

        protected override void OnSuspended()
        {
            // Suspending and stopping both stop the watcher, so notifications arrive only while
            // the service is started.
            this.GetWaitWatcher().Stop();
            base.OnSuspended();
        }

        protected override void OnStopped()
        {
            this.GetWaitWatcher().Stop();
            base.OnStopped();
        }

        private bool RegisterConnectionNotification(SafeWaitHandle waitHandle)
        {
            // Uses the invalid handle value rather than a specific connection, and asks for both
            // connect and disconnect events. Returns true only when the native call returns 0.
            bool registered = NativeRasApi.RasConnectionNotification(WaitConstants.InvalidHandleValue, waitHandle, WaitFlags.Connection | WaitFlags.Disconnection) == 0;
            return registered;
        }

        private void OnConnectionNotification(object sender, EventArgs e)
        {
            // Passes no handle or error and leaves it to the base class to work out the actual
            // state.
            this.OnConnectionStateChanged(ConnectionState.Unknown, null, null);
        }

        public override Uri GetConfigurationUri()
        {
            Uri uri = null;
            return uri;
        }

        public override ActionStatus ConnectAsync()
        {
            // Dials with notifier type 2 and the stored callback, so progress arrives later
            // through OnRasDialEvent. ConnectSync below passes type 0 and no notifier.
            ActionStatus status = this.Dial(this.EntryName, 2, this.rasCallback);
            return status;
        }

        public override ActionStatus ConnectSync()
        {
            ActionStatus status = this.Dial(this.EntryName, 0, null);
            return status;
        }

        public override ActionStatus DisconnectSync(TimeSpan timeout)
        {
            // Uses the caller's timeout, though WaitForHangUpCompletion raises it to at least the
            // default RAS disconnection timeout.
            ActionStatus status = this.WaitForDisconnect(this.GetConnectionHandle(), timeout);
            return status;
        }

        public override ConnectionStats GetStats()
        {
            ConnectionStats stats = this.GetStatistics(this.GetConnectionHandle());
            return stats;
        }

        public override ConnectionState GetConnectionState(out ConnectionErrorInfo errorInfo)
        {
            // RefreshConnectionHandle is handed the callback state's RefreshState, which writes
            // State and ErrorInfo into the object. They are read back afterwards. If the callback
            // never runs, the result stays Unknown with null error info.
            Function<IntPtr> refreshState;
            ConnectionCallbackState callbackState = new ConnectionCallbackState();
            callbackState.Owner = this;
            callbackState.State = ConnectionState.Unknown;
            callbackState.ErrorInfo = null;
            refreshState = new Function<IntPtr>(callbackState.RefreshState);
            this.RefreshConnectionHandle(refreshState);
            errorInfo = callbackState.ErrorInfo;
            ConnectionState state = callbackState.State;
            return state;
        }

        public IList<string> GetModemDevices()
        {
            IList<string> devices = this.EnumerateModemDevices();
            return devices;
        }

        public RasProperties GetConnectionProperties(string name)
        {
            RasEntryParams entryParams;
            // The parameters are stored even on failure, so rasParams then holds what the failed
            // read left behind.
            uint result = RasConnectionService.ReadEntryParams(name, out entryParams);
            this.SetRasParams(entryParams);
            RasProperties properties, returned;
            bool failed = result != 0;
            if (failed)
            {
                returned = null;
            }
            else
            {
                properties = RasConverter.Convert(this.GetRasParams());
                properties.Name = name;
                // DialProperties may be null here when reading the stored credentials fails. The
                // properties are still returned.
                properties.DialProperties = this.GetDialProperties(name);
                returned = properties;
            }
            return returned;
        }

        internal static uint ReadEntryParams(string name, out RasEntryParams entryParams)
        {
            // The Size field must be set before the call. It is also passed by reference as the
            // buffer-size argument, so the API can update it.
            entryParams = RasConnectionService.CreateEmptyRasParams();
            IntPtr deviceInfo;
            int deviceInfoSize;
            uint result = NativeRasApi.RasGetEntryProperties(null, name, ref entryParams, ref entryParams.Size, out deviceInfo, out deviceInfoSize);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Ras, "Called RasGetDialParams for entry name {0}. Return code: {1}.", new object[] { name, result });
            return result;
        }

        private DialProperties GetDialProperties(string name)
        {
            // The mask asks for user name, password and domain. Size must match the marshaled
            // struct for the API to accept it.
            RasDialCredentials credentials = new RasDialCredentials { Mask = CredentialsOperation.UserName | CredentialsOperation.Password | CredentialsOperation.Domain, Size = Marshal.SizeOf(typeof(RasDialCredentials)) };
            uint result = NativeRasApi.RasGetCredentials(null, name, ref credentials);
            DialProperties dialProperties, returned;
            bool failed = result != 0;
            // A failed read is only traced, not reported, so dialing can fall back to the bare
            // entry name.
            if (failed)
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Ras, "Called RasGetCredentials for entry name {0}. Return code: {1}.", new object[] { name, result });
                returned = null;
            }
            else
            {
                dialProperties = new DialProperties();
                dialProperties.UserName = credentials.UserName;
                dialProperties.Password = credentials.Password;
                dialProperties.Domain = credentials.Domain;
                dialProperties.EntryName = name;
                returned = dialProperties;
            }
            return returned;
        }

        public bool SetRasCredentials(RasProperties properties)
        {
            bool succeeded = this.SetCredentials(properties, true);
            return succeeded;
        }

        private bool SetCredentials(RasProperties properties, bool createEntryIfMissing)
        {
            // Unlike GetDialProperties, the mask covers only user name and password, so no domain
            // is written.
            RasDialCredentials credentials = new RasDialCredentials { UserName = properties.DialProperties.UserName, Password = properties.DialProperties.Password, Mask = CredentialsOperation.UserName | CredentialsOperation.Password, Size = Marshal.SizeOf(typeof(RasDialCredentials)) };
            uint result = NativeRasApi.RasSetCredentials(null, properties.Name, ref credentials, false);
            // On code 623 the entry is written first and the credentials are retried with
            // createEntryIfMissing false, so it recurses at most once. If writing the entry fails,
            // the code continues and reports 623 below, after SetConnectionProperties has already
            // reported its own error.
            if (createEntryIfMissing && result == 623 && this.SetConnectionProperties(properties))
            {
                return this.SetCredentials(properties, false);
            }
            if (result != 0)
            {
                this.ReportError(result);
                return false;
            }
            return true;
        }

        public bool SetConnectionProperties(RasProperties properties)
        {
            // Setting EntryName first re-resolves the connection handle for this entry before
            // anything is written.
            this.EntryName = properties.Name;
            // Starts from the defaults every time, so settings already stored on the entry that
            // ApplyProperties does not cover are replaced by defaults.
            RasEntryParams entryParams = this.CreateDefaultRasParams();
            this.ApplyProperties(properties, ref entryParams);
            uint result = NativeRasApi.RasSetEntryProperties(null, properties.Name, ref entryParams, entryParams.Size, IntPtr.Zero, 0);
            // Stored even when the write failed. The trace on the next line reads its DeviceName.
            this.SetRasParams(entryParams);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Ras, "Called SetEntryProperties for entry name {0} and port name {1}. Return code: {2}.", new object[] { properties.Name, this.GetRasParams().DeviceName, result });
            bool failed = result != 0;
            if (failed)
            {
                this.ReportError(result);
                return false;
            }
            return true;
        }

        public bool ShouldCreateAdapter()
        {
            bool createAdapter;
            // When the always-create setting is off, an adapter is wanted only if the last RasDial
            // code is in the configured list. For example, if the list holds 633 and the last dial
            // returned 633, the result is true. Before any dial the code is 0.
            if (RasSettings.Default.CreateAdapterEveryTime)
            {
                createAdapter = true;
            }
            else
            {
                UnsignedIntegers errorCodes = RasSettings.Default.CreateAdapterOnError;
                createAdapter = errorCodes != null && errorCodes.Contains(this.GetLastErrorCode());
            }
            return createAdapter;
        }

        private void OnEntryNameChanged(string name)
        {
            this.UpdateConnectionHandle();
        }

        private void UpdateConnectionHandle()
        {
            this.RefreshConnectionHandle(new Function<IntPtr>(this.FindCurrentConnection));
        }

        private void ApplyProperties(RasProperties properties, ref RasEntryParams entryParams)
        {
            // Each option is explicitly set or cleared, so the defaults, which turn on every
            // authentication flag, are pruned to what the properties ask for. Options not handled
            // here, such as RequireSPAP, keep their default.
            if (properties.IsPap)
            {
                entryParams.Options = entryParams.Options | RasEntryOptions.RequirePAP;
            }
            else
            {
                entryParams.Options = entryParams.Options & ~RasEntryOptions.RequirePAP;
            }
            if (properties.IsChap)
            {
                entryParams.Options = entryParams.Options | RasEntryOptions.RequireCHAP;
            }
            else
            {
                entryParams.Options = entryParams.Options & ~RasEntryOptions.RequireCHAP;
            }
            // MS-CHAP v2 and MS-CHAP are always switched on or off together.
            if (properties.IsMsChapV2)
            {
                entryParams.Options = entryParams.Options | RasEntryOptions.RequireMsCHAP2;
                entryParams.Options = entryParams.Options | RasEntryOptions.RequireMsCHAP;
            }
            else
            {
                entryParams.Options = entryParams.Options & ~RasEntryOptions.RequireMsCHAP2;
                entryParams.Options = entryParams.Options & ~RasEntryOptions.RequireMsCHAP;
            }
            if (properties.Networking.IsSpecificIpAddr)
            {
                entryParams.Options = entryParams.Options | RasEntryOptions.SpecificIpAddr;
                // Addresses are written only when their option is on. Otherwise the fields keep
                // the default struct values.
                entryParams.IpAddress = RasConverter.Convert(properties.Networking.IpAddress);
            }
            else
            {
                entryParams.Options = entryParams.Options & ~RasEntryOptions.SpecificIpAddr;
            }
            if (properties.Networking.IsSpecificNameServers)
            {
                entryParams.Options = entryParams.Options | RasEntryOptions.SpecificNameServers;
                entryParams.DnsAddress = RasConverter.Convert(properties.Networking.DnsIpAddress);
                entryParams.WinsAddress = RasConverter.Convert(properties.Networking.WinsIpAddress);
            }
            else
            {
                entryParams.Options = entryParams.Options & ~RasEntryOptions.SpecificNameServers;
            }
            // Port and phone number are copied unconditionally, including null.
            entryParams.DeviceName = properties.PortName;
            entryParams.PhoneNumber = properties.PhoneNumber;
        }

        private IntPtr FindConnectionByEntry(string name)
        {
            // The first attempt uses a one-element buffer. Only element 0 gets Size, which the API
            // uses as the struct version.
            int count = 1;
            RasPhonebookEntry[] connections = new RasPhonebookEntry[count];
            connections[0].Size = Marshal.SizeOf(typeof(RasPhonebookEntry));
            int bufferSize = connections[0].Size;
            uint result = NativeRasApi.RasEnumConnections(connections, ref bufferSize, out count);
            // On 603 the array is resized to the count the first call returned and the call is
            // repeated. The buffer size it also returned is reused.
            if (result == 603)
            {
                connections = new RasPhonebookEntry[count];
                connections[0].Size = Marshal.SizeOf(typeof(RasPhonebookEntry));
                result = NativeRasApi.RasEnumConnections(connections, ref bufferSize, out count);
            }
            if (result == 0)
            {
                foreach (RasPhonebookEntry connection in connections)
                {
                    // Ordinal, case-sensitive match. With several connections for the same entry,
                    // the first one listed wins.
                    if (connection.EntryName == name)
                    {
                        return connection.Handle;
                    }
                }
            }
            else
            {
                // On failure the error is reported and IntPtr.Zero is returned, the same as when
                // no connection matches.
                this.ReportError(result);
            }
            return IntPtr.Zero;
        }

        private ActionStatus Dial(string name, uint notifierType, Delegate notifier)
        {
            NativeStringRecord dialParams;
            DialProperties dialProperties = this.GetDialProperties(name);
            // With no stored credentials, the dial uses only the entry name and leaves the other
            // strings unset.
            if (dialProperties != null)
            {
                dialParams = RasConverter.Convert(dialProperties);
            }
            else
            {
                dialParams = new NativeStringRecord();
                dialParams.PrimaryName = name;
            }
            IntPtr handle = IntPtr.Zero;
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Ras, "Calling RasDial for entry {0}, user name {1}.", new object[] { dialParams.PrimaryName, dialParams.Description });
            // Marked as requested before the native call, so the request is recorded even if the
            // dial fails.
            this.SetConnectionRequested(true);
            uint result = NativeRasApi.RasDial(IntPtr.Zero, null, dialParams, notifierType, notifier, ref handle);
            this.SetLastErrorCode(result);
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, TraceSwitches.Ras, "RasDial for entry {0} returned code {1}, handle {2}.", new object[] { name, result, handle });
            // On success the new handle replaces the base class's handle. On failure the handle is
            // cleared before the error is reported, so no stale handle survives.
            if (result == 0)
            {
                this.SetConnectionHandle(handle);
                return ActionStatus.Success;
            }
            this.SetConnectionHandle(IntPtr.Zero);
            this.ReportError(result);
            return ActionStatus.Failure;
        }

        protected override ActionStatus DisconnectHandle(IntPtr handle)
        {
            // Disconnects started by the base class always use the default RAS disconnection
            // timeout.
            ActionStatus status = this.WaitForDisconnect(handle, Timeouts.Default.RasDisconnection);
            return status;
        }

        protected ActionStatus WaitForDisconnect(IntPtr handle, TimeSpan timeout)
        {
            bool lockTaken = false;
            try
            {
                // If the lock is not obtained, this returns Failure without hanging up. The
                // finally block releases the lock only when it was taken.
                this.GetMonitorHelper().TryEnter(this.syncRoot, out lockTaken);
                if (!lockTaken)
                {
                    return ActionStatus.Failure;
                }
                // Cleared before hanging up, so later state changes are not read as a wanted
                // connection.
                this.SetConnectionRequested(false);
                uint result = NativeRasApi.RasHangUp(handle);
                switch (result)
                {
                    // After a successful hang-up the stored handle is cleared at once. The local
                    // handle is still polled until RAS stops recognising it.
                    case 0:
                        this.SetConnectionHandle(IntPtr.Zero);
                        return this.WaitForHangUpCompletion(handle, timeout);
                    // Codes 6 and 668 are treated as the connection already being gone, so the
                    // handle is cleared and the call succeeds.
                    case 6:
                    case 668:
                        this.SetConnectionHandle(IntPtr.Zero);
                        return ActionStatus.Success;
                    default:
                        this.ReportError(result);
                        return ActionStatus.Failure;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    this.GetMonitorHelper().Exit(this.syncRoot);
                }
            }
        }

        private ActionStatus WaitForHangUpCompletion(IntPtr handle, TimeSpan timeout)
        {
            // The whole poll loop runs inside the critical thread region from the helpers. It is
            // disposed in finally even on early return.
            IDisposable criticalRegion = this.GetHelpers().ThreadsHelper.CreateCriticalThreadRegion();
            try
            {
                RasConnectionStatus status = new RasConnectionStatus { Size = Marshal.SizeOf(typeof(RasConnectionStatus)) };
                // Timeout is raised to at least the default. For a 3000 ms timeout that is at
                // least the default, maxIterations is 300: up to 300 sleeps of 10 ms, about 3 s
                // plus call time, before Failure.
                if (timeout < Timeouts.Default.RasDisconnection)
                {
                    timeout = Timeouts.Default.RasDisconnection;
                }
                double maxIterations = timeout.TotalMilliseconds / 10;
                double iteration = 0;
                // Polls until the status call returns 6, the code PollConnectionState treats as an
                // invalid RAS handle. The limit is checked before each sleep, so there are at most
                // maxIterations + 1 status calls.
                while (NativeRasApi.RasGetConnectStatus(handle, ref status) != 6)
                {
                    if (iteration >= maxIterations)
                    {
                        return ActionStatus.Failure;
                    }
                    Thread.Sleep(10);
                    iteration++;
                }
                return ActionStatus.Success;
            }
            finally
            {
                if (criticalRegion != null)
                {
                    criticalRegion.Dispose();
                }
            }
        }

        private ConnectionStats GetStatistics(IntPtr handle)
        {
            RasLinkStatistics statistics = new RasLinkStatistics { Size = Marshal.SizeOf(typeof(RasLinkStatistics)) };
            uint result = NativeRasApi.RasGetConnectionStatistics(handle, ref statistics);
            // Any failure yields ConnectionStats.Empty rather than an error report.
            if (result != 0)
            {
                return ConnectionStats.Empty;
            }
            ConnectionStats stats = new ConnectionStats();
            stats.SessionHandle = handle.ToInt32();
            stats.TotalBytesReceived = statistics.BytesReceived;
            stats.TotalBytesSent = statistics.BytesTransmitted;
            stats.Speed = statistics.BitsPerSecond;
            SerializableTimeSpan duration = new SerializableTimeSpan();
            // The duration is converted from milliseconds. For example, 90000 becomes 1 minute 30
            // seconds.
            duration.TimeSpan = TimeSpan.FromMilliseconds(statistics.ConnectDuration);
            stats.Duration = duration;
            // Each of the five RAS error counters is recorded under its own ConnectionErrorType.
            stats.AddError(ConnectionErrorType.AlignmentError, statistics.AlignmentErrors);
            stats.AddError(ConnectionErrorType.BufferOverrunError, statistics.BufferOverrunErrors);
            stats.AddError(ConnectionErrorType.CrcErr, statistics.CrcErrors);
            stats.AddError(ConnectionErrorType.FramingError, statistics.FramingErrors);
            stats.AddError(ConnectionErrorType.HardwareOverrunError, statistics.HardwareOverrunErrors);
            return stats;
        }

        private IList<string> EnumerateModemDevices()
        {
            List<string> devices = new List<string>();
            int count = 1;
            RasDeviceInfo[] deviceInfos = new RasDeviceInfo[count];
            deviceInfos[0].Size = Marshal.SizeOf(typeof(RasDeviceInfo));
            int bufferSize = deviceInfos[0].Size;
            // Same grow-and-retry pattern as FindConnectionByEntry: one element first, then a
            // buffer sized to the returned count on 603.
            uint result = NativeRasApi.RasEnumDevices(deviceInfos, ref bufferSize, out count);
            if (result == 603)
            {
                deviceInfos = new RasDeviceInfo[count];
                deviceInfos[0].Size = Marshal.SizeOf(typeof(RasDeviceInfo));
                result = NativeRasApi.RasEnumDevices(deviceInfos, ref bufferSize, out count);
            }
            if (result == 0)
            {
                foreach (RasDeviceInfo deviceInfo in deviceInfos)
                {
                    // Keeps only devices whose type matches the configured modem type, ignoring
                    // case under the current culture. On failure the list is empty and the error
                    // is reported.
                    if (string.Equals(deviceInfo.DeviceType, DevicesSettings.Default.RasModemType, StringComparison.CurrentCultureIgnoreCase))
                    {
                        devices.Add(deviceInfo.DeviceName);
                    }
                }
            }
            else
            {
                this.ReportError(result);
            }
            return devices;
        }

        private bool OnRasDialEvent(int callbackId, int subEntry, IntPtr handle, int message, RasStateChangeInfo stateInfo, uint error, uint extendedError)
        {
            // Runs on the native callback path. Every exception is traced and swallowed so none
            // goes back into native code, and the method returns true in every case.
            try
            {
                ConnectionState state = RasConverter.Convert(stateInfo);
                // Error 0 also goes through GetErrorInfo, so what it returns for no error decides
                // the errorInfo passed on.
                ConnectionErrorInfo errorInfo = this.GetErrorInfo(error);
                this.OnConnectionStateChanged(handle, state, errorInfo);
            }
            catch (Exception exception)
            {
                TraceWriter.WriteException(TraceWriterLevel.Verbose, TraceSwitches.Ras, exception);
            }
            return true;
        }

        protected override MobileConnectionException CreateConnectionException(ConnectionErrorInfo errorInfo)
        {
            // Wraps the code and message in a RasException. Callers must pass non-null error info.
            MobileConnectionException exception = new RasException(errorInfo.Code, errorInfo.Message);
            return exception;
        }

        protected override ConnectionErrorInfo CreateErrorInfo(uint errorCode)
        {
            string message = this.GetErrorMessage(errorCode);
            ConnectionState state = this.GetStateForError(errorCode);
            // Combines the message and mapped state with the two settings flags read at this
            // moment.
            ConnectionErrorInfo errorInfo = new ConnectionErrorInfo(errorCode, message, state, this.CanConnectOnError, this.CanDisconnectOnError);
            return errorInfo;
        }

        private ConnectionState GetStateForError(uint errorCode)
        {
            // Only these five codes force Disconnected. Codes such as 633, 692 and 720 have their
            // own messages but map to Unknown.
            switch (errorCode)
            {
                case 618:
                case 619:
                case 628:
                case 680:
                case 734:
                    return ConnectionState.Disconnected;
                default:
                    return ConnectionState.Unknown;
            }
        }

        private string GetErrorMessage(uint errorCode)
        {
            // Eight codes use messages from the resources. Any other code asks RAS for its text.
            switch (errorCode)
            {
                case 618:
                    return KnownRasMessages.PortNotOpened_618;
                case 619:
                    return KnownRasMessages.PortIsDisconnected_619;
                case 628:
                    return KnownRasMessages.PortWasDisconnected_628;
                case 633:
                    return KnownRasMessages.PortAlreadyInUse_633;
                case 680:
                    return KnownRasMessages.NoDialTone_680;
                case 692:
                    return KnownRasMessages.HardwareFailure_692;
                case 720:
                    return KnownRasMessages.NoProtocol_720;
                case 734:
                    return KnownRasMessages.PppLinkTerminated_734;
                default:
                    return RasConnectionService.GetRasErrorString(errorCode);
            }
        }

        private static string GetRasErrorString(uint errorCode)
        {
            // Gives the native call a 512-character buffer and passes its capacity as the size.
            System.Text.StringBuilder buffer = new System.Text.StringBuilder(512);
            uint result = NativeRasApi.RasGetErrorString(errorCode, buffer, buffer.Capacity);
            string message;
            if (result == 0)
            {
                message = buffer.ToString();
            }
            else
            {
                // If RAS cannot supply the text, the message is the Windows system text for the
                // code that lookup returned, not for the original error code.
                message = new Win32Exception((int)result).Message;
            }
            return message;
        }

        protected override ConnectionState PollConnectionState(ref IntPtr handle, out ConnectionErrorInfo errorInfo)
        {
            // With no handle, the connection is looked up again by entry name. The result goes
            // back to the caller through the ref parameter and may still be zero.
            if (handle == IntPtr.Zero)
            {
                this.UpdateConnectionHandle();
                handle = this.GetConnectionHandle();
            }
            RasConnectionStatus status = new RasConnectionStatus { Size = Marshal.SizeOf(typeof(RasConnectionStatus)) };
            uint result = NativeRasApi.RasGetConnectStatus(handle, ref status);
            ConnectionState state;
            switch (result)
            {
                case 0:
                    errorInfo = null;
                    state = RasConverter.Convert(status.State);
                    break;
                // Code 6 means the RAS handle is invalid, per the trace below. The caller's handle
                // is zeroed so the next poll searches by entry name again, and the state is
                // reported as Disconnected with no error.
                case 6:
                    TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, TraceSwitches.Ras, "RasGetConnectStatus for handle {0} - Ras handle invalid.", new object[] { handle });
                    handle = IntPtr.Zero;
                    errorInfo = null;
                    state = ConnectionState.Disconnected;
                    break;
                // Any other code is traced and yields Error state with error info for that code.
                default:
                    this.TraceError(result);
                    errorInfo = this.GetErrorInfo(result);
                    state = ConnectionState.Error;
                    break;
            }
            return state;
        }

        private static RasEntryParams CreateEmptyRasParams()
        {
            RasEntryParams entryParams = new RasEntryParams
            {
                Size = Marshal.SizeOf(typeof(RasEntryParams))
            };
            return entryParams;
        }

        /// <summary>
        /// Virtual, so a subclass can change the defaults that SetConnectionProperties starts from.
        /// Every authentication option is on here, and ApplyProperties turns off the ones not
        /// requested.
        /// </summary>
        protected virtual RasEntryParams CreateDefaultRasParams()
        {
            RasEntryParams entryParams = new RasEntryParams
            {
                Size = Marshal.SizeOf(typeof(RasEntryParams)),
                DeviceType = DevicesSettings.Default.RasModemType,
                EntryType = RasEntryType.Phone,
                EncryptionType = RasSecurityMode.Optional,
                NetProtocols = RasIpMode.Ip,
                IdleDisconnectSeconds = -1,
                FramingProtocol = RasMediaFlag.Ppp,
                Options = RasEntryOptions.RemoteDefaultGateway | RasEntryOptions.SwCompression | RasEntryOptions.SecureLocalFiles | RasEntryOptions.RequirePAP | RasEntryOptions.RequireSPAP | RasEntryOptions.Custom | RasEntryOptions.RequireCHAP | RasEntryOptions.RequireMsCHAP | RasEntryOptions.RequireMsCHAP2,
                Options2 = RasDialFlags.SecureFileAndPrint | RasDialFlags.DontNegotiateMultilink | RasDialFlags.Internet
            };
            return entryParams;
        }

        public override bool IsAutoConnect()
        {
            // Consistent with SupportsAutoConnect and SupportsMobileDataSwitch returning false,
            // the four auto-connect and data-switch members always throw.
            throw new NotSupportedException();
        }

        public override ActionStatus ChangeAutoConnect(bool enabled)
        {
            throw new NotSupportedException();
        }

        public override bool IsMobileDataSwitchActivated()
        {
            throw new NotSupportedException();
        }

        public override ActionStatus ChangeMobileDataSwitch(bool activated)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose2(bool disposing)
        {
            // The watcher is disposed only on an explicit dispose, not from a finalizer path.
            if (disposing)
            {
                this.GetWaitWatcher().Dispose();
            }
        }

        private IntPtr FindCurrentConnection()
        {
            // Passed to RefreshConnectionHandle when the entry name changes or polling has no
            // handle. It returns IntPtr.Zero when no connection matches.
            IntPtr handle = this.FindConnectionByEntry(this.EntryName);
            return handle;
        }

        private sealed partial class ConnectionCallbackState
        {
            /// <summary>
            /// Starts as Unknown in GetConnectionState and holds the result once RefreshState has
            /// run.
            /// </summary>
            public ConnectionState State;
            /// <summary>
            /// Stays null unless the refresh reports an error.
            /// </summary>
            public ConnectionErrorInfo ErrorInfo;
            /// <summary>
            /// The service whose connection is being refreshed, set before the callback state is
            /// used.
            /// </summary>
            public RasConnectionService Owner;
        }
    }
}
