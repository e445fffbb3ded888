/*
 * Lists the Wi-Fi profiles of the bound IWifiService and lets the user add, edit and delete them
 * through routed commands and a profile editor dialog. Setting WifiService moves the subscription
 * to the operator service's CurrentChanged event and points the "availableProfiles" collection
 * view at the service's Profiles. When the operator configuration changes, the service is
 * refreshed and the view is re-filtered on the UI. Add and edit share EditProfile, which reopens
 * the editor for as long as saving fails and the user agrees to retry. Delete asks for
 * confirmation first and warns if the service refuses.
 */
using ProfileType = DORLATO.DashBoard.Core.BusinessEntities.ProfileType;
using System;
using System.Windows.Input;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using Res = DORLATO.Dashboard.Resources.Client.GlobalResources;
using Properties = DORLATO.Dashboard.Client.Properties;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
	/// <summary>
	/// Interaction logic for WifiProfilesControl.xaml
	/// </summary>
	public partial class WifiProfilesControl
	{
        /// <summary>
        /// Its change callback, UpdateSource, rewires event handlers and rebinds the list, so
        /// replacing the service at runtime is supported.
        /// </summary>
        public static readonly System.Windows.DependencyProperty WifiServiceProperty =
            System.Windows.DependencyProperty.Register("WifiService", typeof(IWifiService), typeof(WifiProfilesControl),
		        new System.Windows.UIPropertyMetadata(null, UpdateSource));
        public IWifiService WifiService
		{
			get { return (IWifiService)GetValue(WifiServiceProperty); }
			set { SetValue(WifiServiceProperty, value); }
		}

        public static readonly System.Windows.DependencyProperty SelectedProfileProperty =
            System.Windows.DependencyProperty.Register("SelectedProfile", typeof(WifiProfile), typeof(WifiProfilesControl),
                new System.Windows.UIPropertyMetadata(null));
        public WifiProfile SelectedProfile
        {
            get { return (WifiProfile)GetValue(SelectedProfileProperty); }
            set { SetValue(SelectedProfileProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty SettingsProperty =
            System.Windows.DependencyProperty.Register("Settings", typeof(UserSettings), typeof(WifiProfilesControl));
        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        /// <summary>
        /// Collection view declared in XAML resources; its Filter handler hides NDIS profiles.
        /// </summary>
        protected System.Windows.Data.CollectionViewSource cvs { get; set; }
        
        public WifiProfilesControl()
		{
			this.InitializeComponent();
            // The lookup must follow InitializeComponent, because the XAML resources are only
            // loaded there.
            cvs = (System.Windows.Data.CollectionViewSource)this.Resources["availableProfiles"];
		}

        private static void UpdateSource(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            WifiProfilesControl profilesControl = sender as WifiProfilesControl;
            if (profilesControl == null)
                return;

            IWifiService oldService = e.OldValue as IWifiService;
            // Detaches from the previous service so it no longer calls into this control.
            if (oldService != null)
                oldService.OperatorService.CurrentChanged -= profilesControl.OperatorConfigurationService_CurrentChanged;
            
            IWifiService wifiService = e.NewValue as IWifiService;
            if (wifiService != null)
            {
                wifiService.OperatorService.CurrentChanged += profilesControl.OperatorConfigurationService_CurrentChanged;
                // The list source is only replaced when the new service is non-null; clearing the
                // property leaves the old profiles shown.
                profilesControl.UpdateSource();
            }
        }

        void OperatorConfigurationService_CurrentChanged(object sender, System.EventArgs e)
        {
            WifiService.Refresh();
            // View refresh is passed to the task manager's InvokeInUI rather than run directly,
            // after the service has reloaded its data.
            WifiService.TaskManager.InvokeInUI(new DORLATO.Dashboard.Core.Common.Procedure(RefreshView));
        }

        void RefreshView()
        {
            if (cvs != null && cvs.View != null)
            {
                cvs.View.Refresh();
            }
        }

        private void UpdateSource()
        {
            if (WifiService != null)
            {
                cvs.Source = WifiService.Profiles;
            }
        }

        private void AvailableProfiles_Filter(object sender, System.Windows.Data.FilterEventArgs e)
        {
            WifiProfile wifiProfile = e.Item as WifiProfile;

            // Rejects only WifiProfile items whose ConnectionInfo type is NDIS; an item with null
            // ConnectionInfo or of another type is shown.
            e.Accepted = !(wifiProfile != null && wifiProfile.ConnectionInfo != null
                           && wifiProfile.ConnectionInfo.Type == ProfileType.NDIS);
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (SelectedProfile != null)
            {
                // Double-click edits the result of Clone() on the selected profile, with the
                // edition-failed message for retries.
                EditProfile(
                    SelectedProfile.Clone(),
                    Res.ProfileEditionFailed);
                    
            }
        }

		private void AddNewProfile()
		{
			EditProfile(
                    new WifiProfile(),
                    Res.ProfileCreationFailed);
		}

        private void EditProfile(WifiProfile profile, string failMessage)
        {
            // Empty on the first pass; after a failed save it carries the key the user entered
            // into the reopened editor.
            string key = string.Empty;
            
            // Fills an unset auto-connect flag from the helper's default for the profile type.
            if (!profile.IsAutoConnect.HasValue)
            {
                profile.IsAutoConnect = WifiService.WifiHelper.IsAutoConnect(profile.ProfileType);
            }

            Client.Windows.ProfileEditor pe;
            do
            {
                pe = new Windows.ProfileEditor
                {
                    Profile = profile,
                    Key = key,
                    ShowAllDetails = true,
                    IsNewProfile = string.IsNullOrEmpty(profile.Ssid)
                };

                if (ShowModalChild(pe))
                {
                    // The profile name always mirrors the SSID, and the retry message formats that
                    // name.
                    profile.ProfileName = profile.Ssid;
                    key = pe.Key;
                    if (!WifiService.CreateProfile(profile, key))
                    {
                        // In a do-while, continue jumps to the loop condition, so a failed save
                        // leads to the retry question.
                        continue;
                    }
                    WifiService.Refresh(Properties.GlobalSettings.Default.ProfileEditionRefresh);
                }
                // Reached when the editor is cancelled or the save succeeded; either way no
                // question is asked.
                break;
            }
            // A positive answer reopens the editor with the same profile object and the last key.
            while (Ask(
                DORLATO.Dashboard.Client.Common.WindowIdentifiers.DefaultAsk,
                string.Format(failMessage, profile.ProfileName),
                true));
        }

        private void Add_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void Edit_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Edit and Delete are enabled only when the command carries a parameter, which
            // Executed casts to WifiProfile.
            e.CanExecute = e.Parameter != null ? true : false;
            e.Handled = true;
        }

        private void Delete_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter != null ? true : false;
            e.Handled = true;
        }

        private void Add_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            AddNewProfile();
            e.Handled = true;
        }

        private void Edit_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var profile = (WifiProfile)e.Parameter;
            EditProfile(
                profile.Clone(),
                Res.ProfileEditionFailed);
            e.Handled = true;
        }

        private void Delete_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var profile = (WifiProfile)e.Parameter;
            string message =
                string.Format(Res.ProfileDeletionQuestion,
                              profile.ProfileName);
            // Nothing is deleted unless the user confirms.
            if (Ask(DORLATO.Dashboard.Client.Common.WindowIdentifiers.DefaultAsk, message, false))
            {
                if (WifiService.DeleteProfile(profile))
                {
                    // Refresh receives the deletion setting, while saves use
                    // ProfileEditionRefresh.
                    WifiService.Refresh(Properties.GlobalSettings.Default.ProfileDeletionRefresh);
                }
                else
                {
                    Warn(DORLATO.Dashboard.Client.Common.WindowIdentifiers.DefaultWarn,
                            string.Format(Res.ProfileDeletionFailed,
                                          profile.ProfileName));
                }
            }
            e.Handled = true;
        }
	}
}
