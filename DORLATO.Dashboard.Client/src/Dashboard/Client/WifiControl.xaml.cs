/*
 * Lists the available wifi networks and lets the user connect, disconnect, authenticate and run
 * services through routed commands. The network list comes from the "availableNetworks"
 * CollectionViewSource in the root grid's resources. The wifi, authenticator and general services
 * arrive through dependency properties, and the command handlers read them when they run. Connect,
 * disconnect and authenticate work is handed to WifiService.TaskManager.ExecuteBackground. When a
 * new profile needs a key, the profile editor is shown through InvokeInUI. After a manual connect
 * or disconnect, the control raises its matching event and calls RefreshWifi.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DORLATO.DashBoard.Client.Services;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Classes;
using DORLATO.DashBoard.Core.Exceptions;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Interop;
using DORLATO.DashBoard.Interop.Enums;

namespace DORLATO.DashBoard.Client
{
	using UIExtensions = DORLATO.DashBoard.Client.Extensions.UIExtensions;
	using Settings = DORLATO.DashBoard.Client.Properties.Settings;

	public partial class WifiControl
	{
		#region Constructors and Destructors

		public WifiControl()
		{
			// InitializeComponent must run first, because it builds Content and its resources. The
			// cast below throws if the root is not a Grid.
			InitializeComponent();

			// Load data viewsource
			cvs =
				(CollectionViewSource)
				((Grid)Content).Resources[ "availableNetworks" ];
		}

		#endregion

		#region Events

		public event EventHandler ConnectingManually;

		public event EventHandler DisconnectingManually;

		#endregion

		#region Methods

		/// <summary>
		/// Does nothing before the view source or its view exists. Otherwise it re-applies sorting
		/// and filtering to the current items.
		/// </summary>
		public void RefreshView()
		{
			if (cvs == null)
			{
				return;
			}

			// Load data viewsource
			if (cvs.View != null)
			{
				cvs.View.Refresh();
			}
		}

		private void Authenticate_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// The command is enabled whenever any parameter is bound. Executed later casts that
			// parameter to WifiInfo.
			e.CanExecute = e.Parameter != null;

			e.Handled = true;
		}

		private void Authenticate_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The cast throws if the parameter is not a WifiInfo.
			var network = (WifiInfo)e.Parameter;

			// Run an asynchronous update
			WifiService.TaskManager.ExecuteBackground(
				() =>
					{
						// The network is captured here so that authentication runs off the UI
						// thread.
						WifiAuthService.Authenticate(network.RelatedConnection);
					});

			e.Handled = true;
		}

		/// <summary>
		/// Runs on the background task from Connect_Executed or SwitchConnection. A profile with no
		/// name is first created from a clone, using its SSID as the name.
		/// </summary>
		private void Connect(WifiProfile profile)
		{
			if (profile == null)
			{
				return;
			}

			// Create profile if not defined
			if (string.IsNullOrEmpty(profile.ProfileName))
			{
				// Create profile from interface description and name
				var newProfile =
					(WifiInfo)profile.Clone();

				newProfile.ProfileName = newProfile.Ssid;

				// Stays null for an open network with a non-empty SSID, so CreateProfile then
				// receives a null key.
				string profileKey = null;

				// Retreive key if needed
				if (newProfile.IsSecurityEnabled || string.IsNullOrEmpty(newProfile.Ssid))
				{
					// The editor is a window, so it is shown through the UI thread. profileKey is
					// then read back here on the background thread.
					WifiService.TaskManager.InvokeInUI(
						() =>
							{
								profileKey = ReadProfileKey( newProfile );
							});
				    // User has canceled
					if (profileKey == null)
				    {
				        // A null key means the editor was dismissed, so the method stops before
				        // any profile is created.
				        return;
				    }
				}

				// Create the new profile
				if (!WifiService.CreateProfile(newProfile, profileKey))
				{
				    // If creation fails, the method returns quietly and the caller's profile keeps
				    // its empty name.
				    return;
				}

				// The caller's object also gets the new name, and the rest of the method works
				// with the clone.
				profile.ProfileName = newProfile.ProfileName;
				profile = newProfile;
			}

			// Disconnect authentication if authenticated
			if (WifiAuthService.IsAuthenticated &&
				!profile.Equals(WifiAuthService.Connection))
			{
				WifiAuthService.LogOff();
			}

			WifiService.Connect(profile);

			// Notify client
			if (ConnectingManually != null)
			{
				// Handlers run on whatever thread called Connect, usually the background task.
				ConnectingManually(this, new EventArgs());
			}

			RefreshWifi(Settings.Default.NetworkConnectionRefresh);
		}

		private void Connect_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = e.Parameter != null;
			e.Handled = true;
		}

		private void Connect_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The parameter is read here on the UI thread, before the work moves to the
			// background.
			var network = (WifiInfo)e.Parameter;
			// Run an asynchronous update
			WifiService.TaskManager.ExecuteBackground(
				() =>
					{
						Connect(network);
					});

			e.Handled = true;
		}

		/// <summary>
		/// Unlike Connect, this logs off any authenticated session unconditionally. It then
		/// disconnects by interface GUID, so whatever network is on that interface drops.
		/// </summary>
		private void Disconnect(WifiProfile profile)
		{
			if (profile == null)
			{
				return;
			}

			// Disconnect authentication if authenticated
			if (WifiAuthService.IsAuthenticated)
			{
				WifiAuthService.LogOff();
			}

			WifiService.Disconnect(profile.InterfaceGuid);

			// Notify client
			if (DisconnectingManually != null)
			{
				DisconnectingManually(this, new EventArgs());
			}

			RefreshWifi(Settings.Default.NetworkConnectionRefresh);
		}

		private void LogOff_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = e.Parameter != null;
			e.Handled = true;
		}

		/// <summary>
		/// Returns null when the modal editor is not confirmed, and callers treat that null as a
		/// cancel.
		/// </summary>
		private string ReadProfileKey(WifiProfile profile)
		{
			var editor = new ProfileEditor
							 {
								 Profile = profile
							 };

			// Display profil editor
			if (!editor.ShowModal())
			{
				return null;
			}

			return editor.Key;
		}

		private void SwitchConnection(WifiInfo wifiInfo)
		{
			// Only the Disconnected state leads to a connect; every other state takes the
			// disconnect branch.
			if (wifiInfo.ConnectionState == ConnectionState.Disconnected)
			{
				Connect(wifiInfo);
			}
			else
			{
				Disconnect(wifiInfo);
			}
		}

		private void SwitchConnectionAsync(WifiInfo profile)
		{
			WifiService.TaskManager.ExecuteBackground(() => SwitchConnection(profile));
		}

		private void SwitchWifiConnection_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (SelectedNetwork == null)
			{
				return;
			}

			// Walks up the visual tree from the clicked element. Reaching a ListViewItem first
			// means a row was hit, while reaching the ListView first means the click landed
			// outside any row and is ignored.
			DependencyObject originalSource = e.OriginalSource as DependencyObject;
			while (originalSource != null)
			{
				if (originalSource is ListViewItem)
				{
					break;
				}

				if (originalSource is ListView)
				{
					return;
				}

				originalSource = VisualTreeHelper.GetParent(originalSource);
			}

			// Also ignores clicks whose ancestors include neither element.
			if (originalSource == null)
			{
				return;
			}

			SwitchConnectionAsync(SelectedNetwork);
		}

		private void WifiSwitch_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = e.Parameter != null;
			e.Handled = true;
		}

		private void WifiSwitch_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var wifiInfo = (WifiInfo)e.Parameter;
			SwitchConnectionAsync(wifiInfo);

			e.Handled = true;
		}

		/// <summary>
		/// Methods raised whend a service needs to be executed
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void RunService_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Convert.ToString turns a null parameter into an empty string, so a null or empty
			// service name disables the command.
			string header = Convert.ToString(e.Parameter);

			e.CanExecute = !string.IsNullOrEmpty(header);
			e.Handled = true;
		}

		/// <summary>
		/// Methods raised whend a service needs to be executed
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguments</param>
		private void RunService_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// ProcessHelper comes from the Services property, which stays null until a value is
			// assigned.
			var window = new ServiceWindow
				             {
					             ProcessHelper = Services.ProcessHelper
				             };

			string header = Convert.ToString(e.Parameter);

			// The wifi refresh below runs only after this call returns.
			window.RunService(header);

			// Warn the wifi service
			WifiService.Refresh();
		}

		#endregion

		#region Constants and Fields

		/// <summary>
		/// All four properties default to null and must be assigned by binding or code before the
		/// command handlers run.
		/// </summary>
		public static readonly DependencyProperty SelectedNetworkProperty =
			DependencyProperty.Register(
				"SelectedNetwork", typeof(WifiInfo), typeof(WifiControl), new UIPropertyMetadata(null));

		public static readonly DependencyProperty ServicesProperty =
			DependencyProperty.Register(
				"Services", typeof(IServices), typeof(WifiControl), new UIPropertyMetadata(null));

		public static readonly DependencyProperty WifiAuthServiceProperty =
			DependencyProperty.Register(
				"WifiAuthService", typeof(IWifiAuthenticatorService), typeof(WifiControl), new UIPropertyMetadata(null));

		public static readonly DependencyProperty WifiServiceProperty =
			DependencyProperty.Register(
				"WifiService", typeof(IWifiService), typeof(WifiControl), new UIPropertyMetadata(null));

		/// <summary>
		/// Assigned once in the constructor; RefreshView tolerates it being null.
		/// </summary>
		private CollectionViewSource cvs;

		#endregion

		#region Properties

		public WifiInfo SelectedNetwork
		{
			get
			{
				return (WifiInfo)GetValue(SelectedNetworkProperty);
			}
			set
			{
				SetValue(SelectedNetworkProperty, value);
			}
		}

		public IServices Services
		{
			get
			{
				return (IServices)GetValue(ServicesProperty);
			}
			set
			{
				SetValue(ServicesProperty, value);
			}
		}

		public IWifiAuthenticatorService WifiAuthService
		{
			get
			{
				return (IWifiAuthenticatorService)GetValue(WifiAuthServiceProperty);
			}
			set
			{
				SetValue(WifiAuthServiceProperty, value);
			}
		}

		public IWifiService WifiService
		{
			get
			{
				return (IWifiService)GetValue(WifiServiceProperty);
			}
			set
			{
				SetValue(WifiServiceProperty, value);
			}
		}

		#endregion
	}
}
