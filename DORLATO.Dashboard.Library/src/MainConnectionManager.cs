using System;
using System.Threading;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;
using DORLATO.Dashboard.Resources.Library;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Exceptions;
using WifiProfile = DORLATO.Dashboard.Core.BusinessEntities.WifiProfile;
using ConnectionManagerServiceType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;
using ConnectionState = DORLATO.Dashboard.Core.BusinessEntities.ConnectionState;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
	/// <summary>
	/// Class defining the main connection manager service.
	/// </summary>
	internal sealed class MainConnectionManager : MinimalService, IConnectionManager
	{
		#region fields

		private IMainConnectionService mainConnectionService;

		private ILockHelper lockHelper;

		private Thread operationThread;

		#endregion //fields

		#region properties

		/// <summary>
		/// Gets the friendly name of the service.
		/// </summary>
		/// <value>The friendly name if any, otherwise <c>null</c>.</value>
		public override string FriendlyName
		{
			get
			{
				return Strings.ConnectionManagerService;
			}
		}

		/// <summary>
		/// Gets or sets the VPN service.
		/// </summary>
		/// <value>The VPN service.</value>
		public IVpnService VpnService { get; set; }

		/// <summary>
		/// Gets or sets the dongle service.
		/// </summary>
		/// <value>The dongle service.</value>
		public IDongleService DongleService { get; set; }

		/// <summary>
		/// Gets or sets the Wifi service.
		/// </summary>
		/// <value>The Wifi service.</value>
		public IWifiService WifiService { get; set; }

		/// <summary>
		/// Gets or sets the LAN service.
		/// </summary>
		/// <value>The LAN service.</value>
		public ILanService LanService { get; set; }

		/// <summary>
		/// Gets or sets the Connection switcher service.
		/// </summary>
		/// <value>The Connection switcher service.</value>
		public IConnectionSwitcherService ConnectionSwitcherService { get; set; }
		
		/// <summary>
		/// Gets the retry informations.
		/// </summary>
		/// <value>The retry information.</value>
		/// <remarks>To be thread safe, a lock should be acquired on this property.</remarks>
		public RetryInformations RetryInformations { get; private set; }

		/// <summary>
		/// Gets latest operation type.
		/// </summary>
		/// <value>The latest operation type.</value>
		/// <remarks>To be thread safe, a lock should be acquired on this property.</remarks>
		public ConnectivityActionType LatestOperationType { get; private set; }

		#endregion //properties

		#region events

		public event EventHandler<CancelElementEventArgs<ConnectionManagerServiceType>> CanConnect;

		public event EventHandler<ElementEventArgs<ConnectionManagerServiceType>> Connecting;

		public event EventHandler<ConnectionEventArgs<ConnectionManagerServiceType>> Connected;

		public event EventHandler<ElementEventArgs<ConnectionManagerServiceType>> Disconnecting;

		public event EventHandler<ConnectionEventArgs<ConnectionManagerServiceType>> Disconnected;

		public event EventHandler<ElementEventArgs<MultipleExceptions>> ErrorOccured;

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MainConnectionManager"/> class.
		/// </summary>
		public MainConnectionManager()
		{
			// The lock helper serializes dongle actions so that only one runs at a time.
			this.SetLockHelper(Factory.Instance.Helpers.CreateLockHelper());

			//no timeout on dongle thread
			this.GetLockHelper().DefaultTimeout = TimeSpan.Zero;

			this.RetryInformations = new RetryInformations();
		}

		#endregion //constructors

		#region public methods

		/// <summary>
		/// Gets the main connection service.
		/// </summary>
		/// <returns>The main connection service.</returns>
		public IMainConnectionService GetMainConnectionService()
		{
			return this.mainConnectionService;
		}

		/// <summary>
		/// Sets the main connection service.
		/// </summary>
		/// <param name="mainConnectionService">The main connection service.</param>
		public void SetMainConnectionService(IMainConnectionService mainConnectionService)
		{
			this.mainConnectionService = mainConnectionService;
		}

		/// <summary>
		/// Gets the thread used to access to the dongle.
		/// </summary>
		/// <returns>The thread.</returns>
		/// <remarks>To be thread safe, a lock should be acquired on this value.</remarks>
		public Thread GetOperationThread()
		{
			return this.operationThread;
		}
		
		/// <summary>
		/// Initializes the service by listening to the connection events.
		/// </summary>
		public void Initialize()
		{
			//listen to connection order
			this.DongleService.CanConnect += this.ConnectionOnCanConnect;
			this.DongleService.Connecting += this.ConnectionOnConnecting;
			this.DongleService.Connected += this.DongleService_Connected;

			this.DongleService.Disconnecting += this.ConnectionOnDisconnecting;
			this.DongleService.Disconnected += this.ConnectionOnDisconnected;

			this.WifiService.CanConnect += this.ConnectionOnCanConnect;
			this.WifiService.Connecting += this.ConnectionOnConnecting;
			this.WifiService.Connected += this.WifiService_Connected;

			this.WifiService.Disconnecting += this.ConnectionOnDisconnecting;
			this.WifiService.Disconnected += this.ConnectionOnDisconnected;

			this.ConnectionSwitcherService.PreparingSwitch += this.ConnectionSwitcherServicePreparingSwitch;
			
			// Errors are dispatched one by one outside of retried actions; ExecuteActionWithRetry
			// turns this off while it runs.
			this.EnableConnectionStateUpdater();
		}

		/// <summary>
		/// Aborts the last operation initiated by the user.
		/// </summary>
		public void AbortLastOperation()
		{
			// The thread is read several times without a lock, so it can become null between the
			// check and the abort; the catch below absorbs that case.
			if (this.GetOperationThread() != null)
			{
				TraceWriter.WriteLine(TraceWriterLevel.Information, DiagnosticSwitches.DiagnosticSwitch19, "Aborting last operation");

				//first, cancel the current thread, which is using the dongle.
				try
				{
					TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch23, "Aborting Thread \"{0}\", Id:{1}, State:{2} ", this.GetOperationThread().Name, this.GetOperationThread().ManagedThreadId, this.GetOperationThread().ThreadState);

					// Abort raises a ThreadAbortException on the operation thread, which runs the
					// finally block of ExecuteActionWithRetry and so restores the updater and
					// clears the thread. Failures here are only traced.
					this.GetOperationThread().Abort();
					
					//Force a refresh, otherwise, user may be blocked if the current state is Connecting
					this.GetMainConnectionService().RefreshImmediatly(false);
				}
				catch (Exception exception)
				{
					TraceWriter.WriteException(TraceWriterLevel.Information, DiagnosticSwitches.DiagnosticSwitch19, exception);
				}
			}
		}

		/// <summary>
		/// Executes an action as a dongle action (which can not be made more than once at a time).
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="retryParameters">The retry parameters.</param>
		public void ExecuteDongleActionWithRetry(ConnectivityActionType action, RetryParameters retryParameters)
		{
			//cancel any operation that was previously initiated
			this.AbortLastOperation();

			//the action should be done only if the dongle doesn't change 
			this.GetLockHelper().RunLockedProcedure(null, () => this.ExecuteActionWithRetry(action, retryParameters));
		}
		
		#endregion //public method

		#region protected methods

		/// <summary>
		/// Gets the lock helper.
		/// </summary>
		/// <returns>The lock helper.</returns>
		protected ILockHelper GetLockHelper()
		{
			return this.lockHelper;
		}

		#endregion //protected methods

		#region private methods

		private void SetLockHelper(ILockHelper lockHelper)
		{
			this.lockHelper = lockHelper;
		}

		private void SetOperationThread(Thread thread)
		{
			this.operationThread = thread;
		}

		void ConnectionOnCanConnect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.CanConnect != null)
			{
				MainConnectionType eventArgumentType = MainConnectionManager.GetConnectionType(e);

				CancelElementEventArgs<ConnectionManagerServiceType> args = new CancelElementEventArgs<ConnectionManagerServiceType>();
				args.Cancel = e.Cancel;
				args.Element = eventArgumentType;
				this.CanConnect(this, args);
				// The cancel flag is copied in and back out, so a subscriber can both see and
				// override the source's decision.
				e.Cancel = args.Cancel;
			}
		}

		void ConnectionOnConnecting(object sender, EventArgs e)
		{
			if (this.Connecting != null)
			{
				this.Connecting(this, this.TranslateEventArgs(e));
			}
		}

		void DongleService_Connected(object sender, ConnectionEventArgs<CompositeDevice> e)
		{
			if (this.Connected != null)
			{
				this.Connected(this, this.TranslateEventArgs(e));
			}
		}

		void WifiService_Connected(object sender, ConnectionEventArgs<WifiProfile> e)
		{
			if (this.Connected != null)
			{
				this.Connected(this, this.TranslateEventArgs(e));
			}
		}

		void ConnectionOnDisconnecting(object sender, EventArgs e)
		{
			if (this.Disconnecting != null)
			{
				this.Disconnecting(this, this.TranslateEventArgs(e));
			}
		}

		void ConnectionOnDisconnected(object sender, ConnectionEventArgs<CompositeDevice> e)
		{
			if (this.Disconnected != null)
			{
				this.Disconnected(this, this.TranslateEventArgs(e));
			}
		}

		void ConnectionOnDisconnected(object sender, ConnectionEventArgs<WifiProfile> e)
		{
			if (this.Disconnected != null)
			{
				this.Disconnected(this, this.TranslateEventArgs(e));
			}
		}

		private ElementEventArgs<ConnectionManagerServiceType> TranslateEventArgs(EventArgs args)
		{
			MainConnectionType connectionType = MainConnectionManager.GetConnectionType(args);

			return new ElementEventArgs<ConnectionManagerServiceType>(connectionType);	
		}

		private ConnectionEventArgs<ConnectionManagerServiceType> TranslateEventArgs<T>(ConnectionEventArgs<T> args)
		{
			MainConnectionType connectionType = MainConnectionManager.GetConnectionType(args);

			return new ConnectionEventArgs<ConnectionManagerServiceType>(connectionType, args.IsUnsolicited);	
		}
		
		/// <summary>
		/// Any argument that is neither a dongle nor a Wi-Fi element maps to Lan, including plain
		/// EventArgs.
		/// </summary>
		private static MainConnectionType GetConnectionType(EventArgs args)
		{
			MainConnectionType connectionType;
			if (args is ElementEventArgs<CompositeDevice>)
			{
				connectionType = MainConnectionType.Mobile;
			}
			else if (args is ElementEventArgs<WifiProfile>)
			{
				connectionType = MainConnectionType.Wifi;
			}
			else
			{
				connectionType = MainConnectionType.Lan;
			}

			return connectionType;
		}

		private void DongleService_ConnectionErrorOccured(object sender, ElementEventArgs<MobileConnectionException> e)
		{
			if (this.ErrorOccured != null)
			{
				MultipleExceptions exceptions = new MultipleExceptions(Messages.RasConnectionErrorOccured);
				exceptions.Exceptions.Add(e.Element);

				ElementEventArgs<MultipleExceptions> args = new ElementEventArgs<MultipleExceptions>(exceptions);
				this.ErrorOccured(this, args);
				// The subscriber's Handled flag is passed back to the dongle service.
				e.Handled = args.Handled;
			}
		}

		/// <summary>
		/// Executes an action with retry.
		/// </summary>
		/// <param name="action">The action.</param>
		/// <param name="retryParameters">The retry parameters.</param>
		private void ExecuteActionWithRetry(ConnectivityActionType action, RetryParameters retryParameters)
		{
			//keep the current dongle, it should be the same till the end of the process
			CompositeDevice currentDongle = this.DongleService.CurrentDongle;

			//keep all exceptions occurring on Connect
			MultipleExceptions connectExceptions = new MultipleExceptions(retryParameters.ErrorHeader);

			//collect connection errors instead of dispatching them one by one
			EventHandler<ElementEventArgs<MobileConnectionException>> connectionErrorHandler = (o, args) => MainConnectionManager.ConnectionOnConnectionErrorOccured(connectExceptions, args);

			try
			{
				//keep the running operation
				this.SetOperationThread(Thread.CurrentThread);
				this.LatestOperationType = action;
				// While an action runs, connection errors are collected into connectExceptions
				// instead of being raised one by one through ErrorOccured.
				this.DisableConnectionStateUpdater();
				this.DongleService.ConnectionErrorOccured += connectionErrorHandler;

				//prevent the mobile network information from updating the connection state
				this.DongleService.SimService.MobileNetworkInfoService.CanUpdateConnectionState = false;

				//initialize variables
				int triesCount = retryParameters.TriesCount;
				Function<ActionStatus> mainAction = retryParameters.Action;

				if (mainAction == null)
				{
					throw new ArgumentNullException("retryParameters.Action");
				}
				
				this.RetryInformations.CurrentTry = 1;
				this.RetryInformations.TriesCount = triesCount;
				this.RetryInformations.WaitingTime = ConnectionSettings.Default.TimeBetweenRetryAction;

				//try to execute the action in case of failure
				for (int i = 0; (i < triesCount) && (currentDongle == this.DongleService.CurrentDongle); i++)
				{
					this.RetryInformations.State = RetryInformationsState.Action;
					TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch19, "Executing {0} (Try {1}/{2})",  mainAction.Method, i, triesCount);

					try
					{
						//execute action
						ActionStatus status = mainAction();
						TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch19, "Action status is {0} ", status);

						//if done, we can exit
						if ((status == ActionStatus.Done) || (status == ActionStatus.ActionNotNeeded))
						{
							// Returning from inside the try still runs the finally block, and then
							// reaches the error dispatch below, so errors from earlier failed
							// tries are reported even when a later try succeeds.
							return;
						}
					}
					catch (Exception exception)
					{
						TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.DiagnosticSwitch19, exception);
						// Exceptions are collected rather than rethrown, so one failing try never
						// ends the retry loop.
						connectExceptions.Exceptions.Add(exception);
					}

					//was not last try, job failed, wait for retry
					if (i < (triesCount - 1))
					{
						// CurrentTry counts from one while the loop index counts from zero, so
						// after the first failure of three tries CurrentTry becomes 2 while the
						// trace for the next try shows index 1.
						this.RetryInformations.CurrentTry++;
						this.RetryInformations.State = RetryInformationsState.OnWaitTime;
						TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.DiagnosticSwitch19, "Waiting {0}ms", this.RetryInformations.WaitingTime);
						Thread.Sleep(this.RetryInformations.WaitingTime);

						if (retryParameters.OnActionFailed != null)
						{
							retryParameters.OnActionFailed();
						}
					}
				}

				TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.DiagnosticSwitch19, "Waiting {0}ms (Failed Action Wait time)", ConnectionSettings.Default.FailedActionWait);
				// This wait and the OnActionFailed callback are reached when every try fails or
				// when the dongle changes mid-loop.
				Thread.Sleep(ConnectionSettings.Default.FailedActionWait);
				if (retryParameters.OnActionFailed != null)
				{
					retryParameters.OnActionFailed();
				}
			}
			finally
			{
				// Clearing the thread here keeps AbortLastOperation from aborting a thread that is
				// no longer running a dongle action.
				this.SetOperationThread(null);
				this.RetryInformations.Clear();
				// The collecting handler must be removed before the per-error handler is restored,
				// otherwise one connection error would be both collected and dispatched on its
				// own.
				this.DongleService.ConnectionErrorOccured -= connectionErrorHandler;
				this.DongleService.SimService.MobileNetworkInfoService.CanUpdateConnectionState = true;

				this.EnableConnectionStateUpdater();
			}

			//dispatch errors if any errors
			if ((this.ErrorOccured != null) && (connectExceptions.Exceptions.Count > 0))
			{
				this.ErrorOccured(this, new ElementEventArgs<MultipleExceptions>(connectExceptions));
			}
		}

		private static void ConnectionOnConnectionErrorOccured(MultipleExceptions connectExceptions, ElementEventArgs<MobileConnectionException> args)
		{
			connectExceptions.Exceptions.Add(args.Element);
			// Marking the error handled reports it back to the dongle service as consumed.
			args.Handled = true;
		}

		private void EnableConnectionStateUpdater()
		{
			this.DongleService.ConnectionErrorOccured += this.DongleService_ConnectionErrorOccured;
		}

		private void DisableConnectionStateUpdater()
		{
			this.DongleService.ConnectionErrorOccured -= this.DongleService_ConnectionErrorOccured;
		}

		/// <summary>
		/// Determines whether a VPN connection is in progress.
		/// </summary>
		/// <returns><c>true</c> if the VPN connection is in progress; otherwise, <c>false</c>.</returns>
		private bool IsVpnConnectionInProgress()
		{
			// Only a fully connected VPN blocks switching; a VPN still connecting does not.
			return (this.VpnService.Current != null && this.VpnService.Current.State == ConnectionState.Connected);
		}
		
		private void ConnectionSwitcherServicePreparingSwitch(object sender, PreparingSwitchEventArgs e)
		{
			if (this.IsVpnConnectionInProgress())
			{
				// A switch is cancelled while a VPN is connected; the switcher is given an
				// interval after which it may try again.
				e.RetryInterval = Qos.Default.SwitchCanceledRetryInterval;
				e.Cancel = true;
			}
		}

		#endregion //private methods
	}
}
