/*
 * Links the VPN service to the rest of the dashboard. It asks the user before a new connection
 * drops the VPN, and it disconnects the VPN when the link carrying it goes down. It also shows a
 * captive portal window. After a VPN loss, failure or cancellation, it schedules mobile and WiFi
 * disconnections through TaskManager.ExecuteLatest, following AutoSettings. Handlers only run
 * between ListenEvents and RemoveEvents, which attach and detach the same ten handlers. The
 * CaptivePortalWindow property is the only state shared between the show path on the UI thread and
 * the close path started by the detection-end event.
 */
using ConnectionState = DORLATO.Dashboard.Core.BusinessEntities.ConnectionState;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;
using System;
using System.Windows.Input;

using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using Vpn = DORLATO.Dashboard.Core.BusinessEntities.Vpn;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.ClientCommands;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Settings.UserScope;

namespace DORLATO.Dashboard.Client.ViewModel
{
	internal partial class VpnViewModel
	{
		public ITaskManager TaskManager { get; set; }
		public IVpnService VpnService { get; set; }
		public IConnectionManager ConnectionManager { get; set; }
		public INotificationHandler NotificationHandler { get; set; }
		public MobileViewModel MobileViewModel { get; set; }
		public WifiViewModel WifiViewModel { get; set; }

		/// <summary>
		/// Set only while a captive portal window is open modally, so CloseCaptivePortal can reach
		/// it; null otherwise.
		/// </summary>
		private CaptivePortalWindow CaptivePortalWindow { get; set; }

		/// <summary>
		/// VpnService and ConnectionManager must be set first. Calling this twice without
		/// RemoveEvents attaches each handler twice, so each event would be handled twice.
		/// </summary>
		public void ListenEvents()
		{
			VpnService.NeedAutoConnect += VpnService_NeedAutoConnect;
			VpnService.NeedAutoDisconnect += VpnService_NeedAutoDisconnect;
			VpnService.TransientStateUnchanged += VpnService_TransientStateUnchanged;

			VpnService.Disconnected += VpnService_Disconnected;
			VpnService.NoConnectivityFound += VpnService_NoConnectivityFound;
			VpnService.ConnectionCallUnsuccessful += VpnService_ConnectionCallUnsuccessful;

			VpnService.CaptivePortalDetected += VpnService_CaptivePortalDetected;
			VpnService.CaptivePortalDetectionEnd += VpnService_CaptivePortalDetectionEnd;

			ConnectionManager.CanConnect += ConnectionManager_CanConnect;
			ConnectionManager.Disconnecting += ConnectionManager_Disconnecting;
		}

		public void RemoveEvents()
		{
			VpnService.NeedAutoConnect -= VpnService_NeedAutoConnect;
			VpnService.NeedAutoDisconnect -= VpnService_NeedAutoDisconnect;
			VpnService.TransientStateUnchanged -= VpnService_TransientStateUnchanged;

			VpnService.Disconnected -= VpnService_Disconnected;
			VpnService.NoConnectivityFound -= VpnService_NoConnectivityFound;
			VpnService.ConnectionCallUnsuccessful -= VpnService_ConnectionCallUnsuccessful;

			VpnService.CaptivePortalDetected -= VpnService_CaptivePortalDetected;
			VpnService.CaptivePortalDetectionEnd -= VpnService_CaptivePortalDetectionEnd;

			ConnectionManager.CanConnect -= ConnectionManager_CanConnect;
			ConnectionManager.Disconnecting -= ConnectionManager_Disconnecting;
		}

		/// <summary>
		/// Connecting is allowed only from Disconnected or InstalledButDisabled. A null Current, or
		/// any other state including the transient ones, gives false.
		/// </summary>
		internal bool CanConnectCurrent()
		{
			return VpnService.Current != null
				&& (VpnService.Current.State == ConnectionState.Disconnected || VpnService.Current.State == ConnectionState.InstalledButDisabled);
		}

		/// <summary>
		/// Any state except Disconnected counts as disconnectable, including InstalledButDisabled
		/// and Connecting.
		/// </summary>
		internal bool CanDisconnectCurrent()
		{
			return VpnService.Current != null
				&& VpnService.Current.State != ConnectionState.Disconnected;
		}

		public bool IsConnected()
		{
			return VpnService.IsCurrentConnected();
		}

		public MainConnectionType? GetTrafficConnectionType()
		{
			return VpnService.GetTrafficConnectionType(null);
		}

		public void BackgroundManualDisconnectCurrent()
		{
			TaskManager.ExecuteBackground(ManualDisconnectCurrent);
		}

		public void DisconnectCurrentAndWait()
		{
			VpnService.DisconnectCurrentAndWait();
		}

		/// <summary>
		/// Failures are logged, not rethrown, so the event handlers that call this keep running
		/// after a failed disconnect.
		/// </summary>
		public void TryAutoDisconnect(string reason)
		{
			try
			{
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DORLATO.Dashboard.Client.Common.DiagnosticSwitches.Auto, "Disconnecting VPN due to {0}", reason);
				DisconnectCurrentAndWait();
			}
			catch (Exception exception)
			{
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Error, DORLATO.Dashboard.Client.Common.DiagnosticSwitches.Auto, "Failed to disconnect VPN due to {0}", reason);
				TraceWriter.WriteException(TraceWriterLevel.Verbose, DORLATO.Dashboard.Client.Common.DiagnosticSwitches.Auto, exception);
			}
		}

		/// <summary>
		/// The finally block schedules the follow-up mobile/WiFi disconnection even when the VPN
		/// disconnect throws. It uses the DisconnectWaitTimeOnVpnDisconnected wait and its own
		/// once-token.
		/// </summary>
		private void ManualDisconnectCurrent()
		{
			try
			{
				DisconnectCurrentAndWait();
			}
			finally
			{
				TaskManager.ExecuteLatest(AutoSettings.Default.DisconnectWaitTimeOnVpnDisconnected, OnceToken.AutoDisconnectOnVpnDisconnected, AutoDisconnectOnVpnDisconnected);
			}
		}

		private void VpnService_NeedAutoConnect(object sender, EventArgs e)
		{
			ConnectCurrentAsync();
		}

		private void VpnService_NeedAutoDisconnect(object sender, EventArgs e)
		{
			TryAutoDisconnect("event VpnService_NeedAutoDisconnect");
		}

		/// <summary>
		/// This only acts while the VPN is connected. If the user declines, the new connection is
		/// cancelled. If the user accepts, the VPN is disconnected first. The second IsConnected
		/// check skips the disconnect if the VPN dropped while the question was open.
		/// </summary>
		private void ConnectionManager_CanConnect(object sender, CancelElementEventArgs<MainConnectionType> e)
		{
			if (IsConnected())
			{
				e.Cancel = !NotificationHandler.Ask(null, WindowIdentifiers.DefaultAsk, VpnRes.AskForVpnDisconnection, false);
				if (!e.Cancel && IsConnected())
				{
					TryAutoDisconnect("new connection to " + e.Element);
				}
			}
		}

		private void ConnectionManager_Disconnecting(object sender, ElementEventArgs<MainConnectionType> e)
		{
			if (IsConnected())
			{
				// A null result also counts as a match below, so the VPN is dropped whenever its
				// carrying link cannot be determined.
				MainConnectionType? vpnTraffic = GetTrafficConnectionType();
				TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.Vpn, "VPN traffic is over {0}", vpnTraffic);
				if (!vpnTraffic.HasValue || IsSameTraffic(e.Element, vpnTraffic.Value))
				{
					TryAutoDisconnect("disconnection of " + e.Element);
				}
			}
		}

		private void VpnService_CaptivePortalDetected(object sender, CancelElementEventArgs<Vpn.CaptivePortalInfo> e)
		{
			if (WifiViewModel.IsWifiConnectionADongle())
			{
				TraceWriter.WriteLine(TraceWriterLevel.Error, DiagnosticSwitches.Vpn, "Current WiFi connection is considered as a Web Trotter, so captive portal event is ignored");
				// Setting Cancel tells the raiser of the event that the portal is not handled; no
				// window is opened.
				e.Cancel = true;
			}
			else
			{
				// The window is opened from a background task that switches to the UI thread, so
				// this handler returns without waiting for the modal dialog.
				TaskManager.ExecuteBackground(e.Element, () => ShowCaptivePortal(e));
			}
		}

		private void VpnService_CaptivePortalDetectionEnd(object sender, CancelElementEventArgs<Vpn.CaptivePortalInfo> e)
		{
			CloseCaptivePortal();
		}

		private void ShowCaptivePortal(CancelElementEventArgs<Vpn.CaptivePortalInfo> e)
		{
			TaskManager.InvokeInUI(() => ShowCaptivePortalWindow(e));
		}

		private void ShowCaptivePortalWindow(CancelElementEventArgs<Vpn.CaptivePortalInfo> e)
		{
			// Cancel can change between the event and this UI call; once it is set, no window
			// opens.
			if (e.Cancel) { return; }

			var captivePortalWindow = new CaptivePortalWindow { Info = e.Element };
			this.CaptivePortalWindow = captivePortalWindow;
			try
			{
				// A false dialog result marks the shared event args as cancelled, which the VPN
				// service can read.
				if (!captivePortalWindow.ShowModal())
				{
					e.Cancel = true;
				}
			}
			finally
			{
				// Cleared in finally so CloseCaptivePortal never finds a stale window after the
				// dialog returns or throws.
				this.CaptivePortalWindow = null;
			}
		}

		private void CloseCaptivePortal()
		{
			if (this.CaptivePortalWindow != null)
			{
				try
				{
					// Close runs on the UI thread; the finally block clears the reference even if
					// that call throws.
					TaskManager.InvokeInUI(CaptivePortalWindow.Close);
				}
				finally
				{
					this.CaptivePortalWindow = null;
				}
			}
		}

		private bool IsSameTraffic(MainConnectionType currentTraffic, MainConnectionType vpnTraffic)
		{
			// For example, WiFi going down while VPN traffic is on WiFi always matches. VPN
			// traffic on MBB matches WiFi only when MobileViewModel reports mobile over WiFi. Any
			// other pair, such as MBB against a WiFi drop without that condition, does not match.
			return vpnTraffic == currentTraffic
				|| (vpnTraffic == MainConnectionType.MBB && currentTraffic == MainConnectionType.WiFi && MobileViewModel.IsMobileOverWiFi());
		}

		private void VpnService_Disconnected(object sender, DisconnectionEventArgs e)
		{
			// Solicited disconnections are ignored here; the manual path schedules its own
			// follow-up in ManualDisconnectCurrent.
			if (e.IsUnsolicited)
			{
				if (ClientSettings.Default.NotifyVpnDisconnection)
				{
					NotifyVpnLost();
				}
				TaskManager.ExecuteLatest(AutoSettings.Default.DisconnectWaitTimeOnVpnLost, OnceToken.AutoDisconnectOnVpnLost, AutoDisconnectOnVpnLost);
			}
		}

		private void VpnService_NoConnectivityFound(object sender, EventArgs e)
		{
			ExecuteLatestAutoDisconnectOnUnsuccessfulVpnCall(AutoDisconnectOnNoConnectivity);
		}

		private void VpnService_ConnectionCallUnsuccessful(object sender, ElementEventArgs<ActionStatus> e)
		{
			// Statuses other than NotStarted and Failed schedule nothing.
			switch (e.Element)
			{
				case ActionStatus.NotStarted:
					ExecuteLatestAutoDisconnectOnUnsuccessfulVpnCall(AutoDisconnectOnConnectionCanceled);
					break;
				case ActionStatus.Failed:
					ExecuteLatestAutoDisconnectOnUnsuccessfulVpnCall(AutoDisconnectOnConnectionFailed);
					break;
			}
		}

		private void ExecuteLatestAutoDisconnectOnUnsuccessfulVpnCall(Procedure action)
		{
			// No connectivity, cancellation and failure share this wait setting and once-token, so
			// they are scheduled under one key.
			TaskManager.ExecuteLatest(AutoSettings.Default.DisconnectWaitTimeOnVpnUnsuccessful, OnceToken.AutoDisconnectOnVpnCallUnsuccessful, action);
		}

		private void NotifyVpnLost()
		{
			ICommand command;
			string message;
			// A reconnect button is offered only when neither mobile nor WiFi will be
			// auto-disconnected on VPN loss; otherwise the popup has no command.
			if (!AutoSettings.Default.DisconnectMobileOnVpnLost && !AutoSettings.Default.DisconnectWifiOnVpnLost)
			{
				message = ConnectionActionRes.ReConnect;
				command = new RelayCommand { Action = ConnectCurrentAsync };
			}
			else
			{
				message = null;
				command = null;
			}

			Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultWarn, VpnRes.VpnDisconnected, message, command, null);
		}

		private void AutoDisconnectOnVpnLost()
		{
			if (AutoSettings.Default.DisconnectMobileOnVpnLost)
			{
				MobileViewModel.TryAutoDisconnect("VPN connection lost");
			}
			if (AutoSettings.Default.DisconnectWifiOnVpnLost)
			{
				WifiViewModel.TryAutoDisconnect(AutoSettings.Default.SkipWTDisconnectionOnVpnLost, false, "VPN connection lost");
			}
		}

		private void AutoDisconnectOnVpnDisconnected()
		{
			if (AutoSettings.Default.DisconnectMobileOnVpnDisconnected)
			{
				MobileViewModel.TryAutoDisconnect("VPN disconnected");
			}
			if (AutoSettings.Default.DisconnectWifiOnVpnDisconnected)
			{
				WifiViewModel.TryAutoDisconnect(AutoSettings.Default.SkipWTDisconnectionOnVpnDisconnected, false, "VPN disconnected");
			}
		}

		private void AutoDisconnectOnNoConnectivity()
		{
			// The no-connectivity case reuses the *OnVpnCanceled settings for both mobile and
			// WiFi.
			if (AutoSettings.Default.DisconnectMobileOnVpnCanceled)
			{
				MobileViewModel.TryAutoDisconnect("no VPN connectivity");
			}
			if (AutoSettings.Default.DisconnectWifiOnVpnCanceled)
			{
				WifiViewModel.TryAutoDisconnect(AutoSettings.Default.SkipWTDisconnectionOnVpnCanceled, false, "no VPN connectivity");
			}
		}

		private void AutoDisconnectOnConnectionCanceled()
		{
			if (AutoSettings.Default.DisconnectMobileOnVpnCanceled)
			{
				MobileViewModel.TryAutoDisconnect("VPN connection cancelled");
			}
			if (AutoSettings.Default.DisconnectWifiOnVpnCanceled)
			{
				WifiViewModel.TryAutoDisconnect(AutoSettings.Default.SkipWTDisconnectionOnVpnCanceled, false, "VPN connection cancelled");
			}
		}

		private void AutoDisconnectOnConnectionFailed()
		{
			if (AutoSettings.Default.DisconnectMobileOnVpnFailed)
			{
				MobileViewModel.TryAutoDisconnect("VPN connection failed");
			}
			if (AutoSettings.Default.DisconnectWifiOnVpnFailed)
			{
				WifiViewModel.TryAutoDisconnect(AutoSettings.Default.SkipWTDisconnectionOnVpnCanceled, false, "VPN connection failed");
			}
		}

		private void VpnService_TransientStateUnchanged(object sender, ElementEventArgs<VpnUnchangedState> e)
		{
			Procedure action = null;
			ICommand commandAction = null;
			string commandMessage = string.Empty;
			string message = string.Empty;

			// A null element shows no popup and runs nothing.
			if (e.Element == null)
			{
				return;
			}

			// Only Connecting gets an action. For example, if Connecting is stuck and
			// DoAutomaticReaction is true, ConnectionFailed is shown without a button and the
			// background disconnect starts at once. If DoAutomaticReaction is false, the popup
			// instead gets a Disconnect button that runs the same action. Disconnecting only shows
			// DisconnectionFailed. Any other state still produces a popup, with empty message
			// strings.
			switch (e.Element.State)
			{
				case ConnectionState.Connecting:
					message = VpnRes.ConnectionFailed;
					action = BackgroundManualDisconnectCurrent;
					if (!e.Element.DoAutomaticReaction)
					{
						commandMessage = ConnectionActionRes.Disconnect;
					}
					break;
				case ConnectionState.Disconnecting:
					message = VpnRes.DisconnectionFailed;
					break;
			}

			if (action != null && !e.Element.DoAutomaticReaction)
			{
				commandAction = new RelayCommand { Action = action };
			}

			// The popup is shown before the automatic action runs, so the user sees the failure
			// message first.
			NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, message, commandMessage, commandAction, null);

			if (action != null && e.Element.DoAutomaticReaction)
			{
				action.Invoke();
			}
		}
	}
}
