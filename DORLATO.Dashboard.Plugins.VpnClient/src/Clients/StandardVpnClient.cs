/*
 * Runs a VPN client as an external process to connect or disconnect. Connect and Disconnect each
 * get launch details from a subclass hook, guarded to run once per lock when a lock object is
 * present. Launch then marks the profile with the transient state, may kill earlier instances, and
 * starts the process. ManageLaunch turns waiting, exit codes and delays into a success flag or an
 * exception. If the state has not moved after a waited launch, the adapter and state are refreshed
 * and an unchanged-state event may be raised.
 */
using Factory = DORLATO.DashBoard.Core.Factory;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using DORLATO.Dashboard.Resources.Core;

namespace DORLATO.Dashboard.Plugins.VpnClient.Clients
{
	public abstract class StandardVpnClient<T, K> : BaseVpnClient<T>
			where T : BasicVpnProfile<K>, new()
			where K : BasicVpnInfo, new()
	{
		protected readonly object GetConnectionLaunchInfoOnceLock;
		protected readonly object GetDisconnectionLaunchInfoOnceLock;

		private bool warnConnectionStaticStates;
		private bool warnDisconnectionStaticStates;
		private ResourceManager knownLaunchErrors;
		private IPathsHelper pathsHelper;

		protected abstract VpnLaunchInfo GetConnectionLaunchInfo();
		protected abstract VpnLaunchInfo GetDisconnectionLaunchInfo();

		//---------------------------------------//
		// CONSTRUCTORS

		public StandardVpnClient()
		{
			// Warnings about a state left unchanged after launch are on by default. Subclasses can
			// turn them off through the protected properties.
			this.WarnConnectionStaticStates = true;
			this.WarnDisconnectionStaticStates = true;
			// Only the connection lock gets an object here. With this constructor the
			// disconnection lock stays null, so Get runs GetDisconnectionLaunchInfo on every
			// Disconnect.
			this.GetConnectionLaunchInfoOnceLock = new object();
			this.PathsHelper_Set(Factory.Instance.Helpers.CreatePathsHelper());
		}

		protected StandardVpnClient(object connectionOnceLock, object disconnectionOnceLock)
				: this()
		{
			// These replace the locks set by the default constructor, and either may be null.
			// These objects are what Get hands to TaskManager.ExecuteOnce for each direction.
			this.GetConnectionLaunchInfoOnceLock = connectionOnceLock;
			this.GetDisconnectionLaunchInfoOnceLock = disconnectionOnceLock;
		}

		//---------------------------------------//
		// PUBLIC PROPERTIES

		public override bool CanHaveStates
		{
			// True only when the profile's info has a device. OnProfileChanged raises a change
			// notification for it because a new profile can change this value.
			get { return this.Profile.Info.Device != null; }
		}

		//---------------------------------------//
		// PROTECTED PROPERTIES

		protected bool WarnConnectionStaticStates
		{
			get { return this.warnConnectionStaticStates; }
			set { this.warnConnectionStaticStates = value; }
		}

		protected bool WarnDisconnectionStaticStates
		{
			get { return this.warnDisconnectionStaticStates; }
			set { this.warnDisconnectionStaticStates = value; }
		}

		protected ResourceManager KnownLaunchErrors
		{
			get { return this.knownLaunchErrors; }
			set { this.knownLaunchErrors = value; }
		}
 
 		protected IPathsHelper PathsHelper
		{
			get { return this.pathsHelper; }
		}

		//---------------------------------------//
		// PRIVATE PROPERTIES

		private void PathsHelper_Set(IPathsHelper value)
		{
			this.pathsHelper = value;
		}

		//---------------------------------------//
		// BASIC VPN CLIENT

		protected override void OnProfileChanged(T profile)
		{
			this.OnPropertyChanged("CanHaveStates");
			base.OnProfileChanged(profile);
		}

		public sealed override ActionStatus Connect()
		{
			// A null launch info is reported as a configuration error before any process starts.
			// It is null when the hook returned null or when Get gave back its default.
			VpnLaunchInfo info = this.Get(this.GetConnectionLaunchInfo, this.GetConnectionLaunchInfoOnceLock);
			if (info == null) {
				return ActionStatus.ConfigurationError;
			}
			
			// A false result maps to ActionFailure, for example when the exit code equals
			// AlreadySuccessCode. Launch exceptions reach the caller.
			bool success = this.LaunchConnection(info);
			
			if (!success) {
				return ActionStatus.ActionFailure;
			}
			return ActionStatus.NoError;
		}

		public sealed override ActionStatus Disconnect()
		{
			VpnLaunchInfo info = this.Get(this.GetDisconnectionLaunchInfo, this.GetDisconnectionLaunchInfoOnceLock);
			if (info == null) {
				return ActionStatus.ConfigurationError;
			}

			bool success = this.LaunchDisconnection(info);

			if (!success) {
				return ActionStatus.ActionFailure;
			}
			return ActionStatus.NoError;
		}

		private T2 Get<T2>(Function<T2> function, object lockObject)
		{
			// Without a lock the function runs on every call.
			if (lockObject == null) {
				return function();
			}

			T2 value = default(T2);
			Procedure procedure = () => { value = function(); };
			// The lambda captures value so the result can leave ExecuteOnce. If ExecuteOnce
			// returns false, a warning names the method and value is returned as it stands, which
			// is the default unless the procedure assigned it.
			bool success = TaskManager.ExecuteOnce(lockObject, procedure);

			if (!success) {
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn
						, "{0} has already been called at least once", function.Method);
			}
			return value;
		}

		protected virtual bool LaunchConnection(VpnLaunchInfo info)
		{
			return this.Launch(info, ConnectionState.Connecting, this.WarnConnectionStaticStates);
		}

		protected virtual bool LaunchDisconnection(VpnLaunchInfo info)
		{
			return this.Launch(info, ConnectionState.DisconnectionRequested, this.WarnDisconnectionStaticStates);
		}

		public override void CheckForAdapter()
		{
			this.Profile.Info.UpdateAdapter();
		}

		public void ForceUpdateState()
		{
			this.CheckForAdapter();
			this.Profile.ForceUpdateState();
		}

		protected override void OnTransientStateUnchanged(ConnectionState connectionState)
		{
			// The state and adapter are refreshed first so the checks below see current values. A
			// connect that reached Connected, or a disconnect that reached Disconnected, raises
			// nothing, and other states are ignored.
			this.ForceUpdateState();
			switch (connectionState) {
				case ConnectionState.Connecting:
					if (this.State != ConnectionState.Connected) {
						// Only a stalled connect can request the automatic reaction, taken from
						// the profile setting. A stalled disconnect always passes false.
						this.RaiseTransientStateUnchanged(connectionState, this.Profile.Info.AutoDisconnectOnStateUnchanged);
					}
					break;
				
				case ConnectionState.DisconnectionRequested:
					if (this.State != ConnectionState.Disconnected) {
						this.RaiseTransientStateUnchanged(connectionState, false);
					}
					break;
			}
		}

		private void RaiseTransientStateUnchanged(ConnectionState state, bool doAutomaticReaction)
		{
			VpnUnchangedState args = new VpnUnchangedState {
				State = state,
				DoAutomaticReaction = doAutomaticReaction,
			};
			this.RaiseTransientStateUnchanged(args);
		}

		//---------------------------------------//
		// LAUNCH METHODS

		private bool Launch(VpnLaunchInfo vpnInfo, ConnectionState futureState, bool warnStatic)
		{
			// The transient state is set before the process starts. This lets the comparison after
			// ManageLaunch tell whether anything moved the state on during the launch.
			this.Profile.State = futureState;
			
			var processStartInfo = new ProcessStartInfo {
				FileName = vpnInfo.File.ExpandedFileName,
				Arguments = vpnInfo.File.Arguments
			};
			
			// Kill matches running processes by this expanded path, so only instances of the same
			// executable are ended.
			if (vpnInfo.ProcessExitInfo != null && vpnInfo.ProcessExitInfo.KillBeforeLaunch) {
				this.Kill(processStartInfo.FileName);
			}
			
			// When TraceArguments is set it is logged in place of the real arguments, which are
			// still the ones passed to the process.
			string traceArgs = vpnInfo.File.TraceArguments ?? processStartInfo.Arguments;
			TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Vpn
				, "Launching {0}: {1}({2})", futureState, processStartInfo.FileName, traceArgs);
			
			if (vpnInfo.File.IsHidden) {
				processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			}

			try {
				Process vpnProcess = Process.Start(processStartInfo);
				try {
					bool returnCode = this.ManageLaunch(vpnInfo, futureState, vpnProcess, processStartInfo);
					// This check runs only for a launch that waited for exit, with warnings
					// enabled for that direction. It calls OnTransientStateUnchanged, which may
					// raise the unchanged-state event.
					if (warnStatic && vpnInfo.File.WaitForExit && this.State == futureState) {
						TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn
								, "{0} did not change state since startup", futureState);
						this.OnTransientStateUnchanged(futureState);
					}
					return returnCode;
				}
				finally {
					// This runs even when ManageLaunch throws. It releases the process handle and,
					// if requested, kills any instance still running from the same path.
					if (vpnProcess != null) {
						vpnProcess.Close();
					}
					if (vpnInfo.ProcessExitInfo != null && vpnInfo.ProcessExitInfo.KillAfterLaunch) {
						this.Kill(processStartInfo.FileName);
					}
				}
			}
			catch (VpnClientException) {
				// Exceptions already built by GetException, such as the exit-code failure from
				// ManageLaunch, are rethrown unchanged after the state refresh. Any other
				// exception, such as a missing executable at Process.Start, is wrapped below with
				// the state's failure message.
				this.ForceUpdateState();
				throw;
			}
			catch (Exception ex) {
				this.ForceUpdateState();
				throw this.GetException(futureState, null, ex);
			}
		}

		private bool ManageLaunch(VpnLaunchInfo vpnInfo, ConnectionState futureState, Process vpnProcess, ProcessStartInfo processStartInfo)
		{
			// Wait for the process to exit if required
			if (vpnInfo.File.WaitForExit && vpnProcess != null) {
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn
						, "Waiting for process exit ({0})", Properties.GlobalSettings.Default.WaitForExitTimeout);
				// The settings timeout becomes whole milliseconds, so 30 seconds gives 30000.
				// Convert.ToInt32 rounds and throws OverflowException beyond about 24.8 days.
				// After the timeout the process may still be running.
				int timeoutInMilliSeconds = Convert.ToInt32(Properties.GlobalSettings.Default.WaitForExitTimeout.TotalMilliseconds);
				vpnProcess.WaitForExit(timeoutInMilliSeconds);
			}

			if (vpnInfo.ProcessExitInfo == null) {
				// Ok by default, cool!
				return true;
			}

			// Process.Start can return null when no new process was started. Once exit checks are
			// configured, that counts as failure.
			if (vpnProcess == null) {
				// Ok, something went wrong...
				return false;
			}

			// ProcessExitInfo.WaitForExit is separate from File.WaitForExit. When it is false, the
			// exit code is ignored and true is returned after the optional delay.
			if (!vpnInfo.ProcessExitInfo.WaitForExit) {
				// No need to wait! Perfect!
				if (vpnInfo.ProcessExitInfo.DelayIfNoWait != null) {
					TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn
						, "Sleeping after instance launch in case no wait is needed ({0})", vpnInfo.ProcessExitInfo.DelayIfNoWait);
					Thread.Sleep(vpnInfo.ProcessExitInfo.DelayIfNoWait.TimeSpan);
				}
				return true;
			}

			// If File.WaitForExit was false, no wait happened above, so the process can still be
			// running here. KillIfNoReturn ends every instance from the same path, not just this
			// one.
			if (!vpnProcess.HasExited && vpnInfo.ProcessExitInfo.KillIfNoReturn) {
				this.Kill(processStartInfo.FileName);
			}

			// Just in case...
			if (!vpnProcess.HasExited) {
				return false;
			}

			TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.Vpn
					, "Process return code: {0}", vpnProcess.ExitCode);
			// The exit code decides the outcome, each case after its optional delay. SuccessCode
			// gives true, AlreadySuccessCode gives false so the caller reports ActionFailure, and
			// any other code throws a VpnClientException carrying that code.
			if (vpnProcess.ExitCode == vpnInfo.ProcessExitInfo.SuccessCode) {
				// Great!
				if (vpnInfo.ProcessExitInfo.SuccessDelay != null) {
					TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn
						, "Sleeping after process execution ({0})", vpnInfo.ProcessExitInfo.SuccessDelay);
					Thread.Sleep(vpnInfo.ProcessExitInfo.SuccessDelay.TimeSpan);
				}
				return true;
			}
			if (vpnProcess.ExitCode == vpnInfo.ProcessExitInfo.AlreadySuccessCode) {
				if (vpnInfo.ProcessExitInfo.AlreadySuccessDelay != null) {
					TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn
						, "Sleeping after already success execution ({0})", vpnInfo.ProcessExitInfo.AlreadySuccessDelay);
					Thread.Sleep(vpnInfo.ProcessExitInfo.AlreadySuccessDelay.TimeSpan);
				}
				return false;
			}
			throw this.GetException(futureState, vpnProcess.ExitCode);
		}

		protected void Kill(string appPath)
		{
			try {
				// Processes are found by file name without extension, so a path ending in
				// client.exe looks for client. Only those whose full path equals appPath, ignoring
				// case, are killed.
				string processName = Path.GetFileNameWithoutExtension(appPath);
				foreach (Process process in Process.GetProcessesByName(processName)) {
					string currentPath;
					if (this.PathsHelper.TryGetProcessPath(process, out currentPath) && string.Equals(currentPath, appPath, StringComparison.CurrentCultureIgnoreCase)) {
						process.Kill();
						TraceWriter.WriteFormattedLine(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn
							, "An instance of {0} was found - killing (PID: {1})", processName, process.Id);
					}
				}
			}
			catch (Exception ex) {
				// Any failure is only traced, so the launch goes on. If a kill fails partway
				// through, the remaining matches are left running.
				TraceWriter.WriteException(TraceWriterLevel.Warning, DiagnosticSwitches.Vpn
					, ex);
			}
		}

		//---------------------------------------//
		// PROTECTED METHODS

		protected Exception GetException(ConnectionState initialState, int? exitCode = null, Exception innerException = null)
		{
			// This returns the exception instead of throwing it, so callers write throw
			// GetException(...). The inner exception is kept for wrapped launch failures.
			string message = this.GetMessage(initialState, exitCode);
			return new VpnClientException(message, innerException);
		}

		private string GetMessage(ConnectionState initialState, int? exitCode)
		{
			// Any state other than Connecting is treated as a disconnection failure.
			string description =
				(initialState == ConnectionState.Connecting) ? VpnClientRes.ConnectionFailed :
				VpnClientRes.DisconnectionFailed;
			
			if (exitCode != null) {
				if (this.KnownLaunchErrors != null) {
					// Exit code 5, for example, is looked up under the key _5. A found text
					// selects the format with extra info; otherwise the plain format with code and
					// description is used.
					string key = string.Format("_{0}", exitCode);
					string extendedDescription = this.KnownLaunchErrors.GetString(key);
					if (extendedDescription != null) {
						return string.Format(ErrorMessages.GenericErrorWithInfo, exitCode, description, extendedDescription);
					}
				}
				return string.Format(ErrorMessages.GenericError, exitCode, description);
			}
			return description;
		}
	}
}
