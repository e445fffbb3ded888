/*
 * Shows the bound IWifiService's profiles through the availableProfiles CollectionViewSource and
 * handles the routed Add, Edit and Delete commands. Setting WifiService moves the
 * CurrentOperatorChanged subscription to the new service's OperatorService and points the view at
 * its Profiles. After that, each operator change refreshes both the service and the view. Add and
 * Edit share a retry loop around ProfileEditor and save through CreateProfile. Delete asks for
 * confirmation first, then calls DeleteProfile.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;

using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Client.Properties;

namespace DORLATO.DashBoard.Client
{
    public partial class WifiProfilesControl : TSUserControl
    {
        #region Dependency properties

        public static readonly DependencyProperty WifiServiceProperty = DependencyProperty.Register("WifiService", typeof(IWifiService), typeof(WifiProfilesControl), new UIPropertyMetadata(null, UpdateSource));
        #endregion

        #region Public properties
        public IWifiService WifiService
        {
            get { return (IWifiService)GetValue(WifiServiceProperty); }
            set { SetValue(WifiServiceProperty, value); }
        }
        #endregion

        #region Private properties

        protected CollectionViewSource cvs { get; set; }

        #endregion
        #region Constructors

        public WifiProfilesControl()
        {
            InitializeComponent();

            // retrieves the CollectionViewSource object from the resources
            cvs = (CollectionViewSource)Resources["availableProfiles"];
        }
        #endregion

        #region Core methods

        /// <summary>
        /// The handler is unhooked from the old service before it is hooked to the new one, so the
        /// control never listens to two services at once. A null new value only removes the old
        /// subscription.
        /// </summary>
        private static void UpdateSource(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            WifiProfilesControl changedUserControl = sender as WifiProfilesControl;
            if (changedUserControl == null) return;

            IWifiService oldValue = e.OldValue as IWifiService;
            if (oldValue != null) oldValue.OperatorService.CurrentOperatorChanged -= new EventHandler(changedUserControl.OperatorConfigurationService_CurrentOperatorChanged);
            IWifiService newValue = e.NewValue as IWifiService;
            if (newValue != null)
            {
                newValue.OperatorService.CurrentOperatorChanged += new EventHandler(changedUserControl.OperatorConfigurationService_CurrentOperatorChanged);
                changedUserControl.UpdateSource();
            }
        }

        /// <summary>
        /// The service is refreshed first, and the view is re-filtered afterwards. The view refresh
        /// goes through InvokeInUI because WPF collection views belong to the UI thread.
        /// </summary>
        private void OperatorConfigurationService_CurrentOperatorChanged(object sender, EventArgs e)
        {
            WifiService.Refresh();
            WifiService.TaskManager.InvokeInUI(RefreshView);
        }

        /// <summary>
        /// View stays null until a Source has been assigned, hence the guard.
        /// </summary>
        private void RefreshView()
        {
            if (cvs != null && cvs.View != null)
                cvs.View.Refresh();
        }

        private void UpdateSource()
        {
            if (WifiService != null)
            {
                cvs.Source = WifiService.Profiles;
            }
        }
        #endregion
        #region Event handling

        /// <summary>
        /// Accepted starts out true, so an item is hidden only when it equals some corporate
        /// profile. With no corporate list, every profile shows.
        /// </summary>
        private void AvailableProfiles_Filter(object sender, FilterEventArgs e)
        {
            if (WifiProfile.CorporateProfiles != null)
            {
                foreach (WifiProfile profile in WifiProfile.CorporateProfiles)
                {
                    if (profile.Equals(e.Item))
                    {
                        e.Accepted = false;
                        break;
                    }
                }
            }
        }

        private void AddNewProfile()
        {
            EditProfile(new WifiProfile(), Properties.Resources.ProfileCreationFailed);
        }

        /// <summary>
        /// Key starts empty and then carries the last entered key into each retry. After a failed
        /// save, the editor reopens with the same profile object and that key, so the user corrects
        /// their previous input instead of retyping it. Cancelling leaves the loop. A failed save
        /// asks failMessage, formatted with the profile name, and a yes repeats the loop.
        /// </summary>
        private void EditProfile(WifiProfile profile, string failMessage)
        {
            String key = String.Empty;

            do
            {
                ProfileEditor editor = new ProfileEditor { Profile = profile, Key = key, ShowAllDetails = true };

                if (editor.ShowModal() == true)
                {
                    // The profile name is always overwritten with the SSID before saving.
                    profile.ProfileName = profile.Ssid;
                    key = editor.Key;
                    if (WifiService.CreateProfile(profile, key))
                    {
                        this.RefreshWifi(Settings.Default.ProfileEditionRefresh);
                        return;
                    }
                }
                else break;
            }
            while (Root.NotificationHandler.Ask(String.Format(failMessage, profile.ProfileName)) == true);
        }
        #endregion

        #region Commands handling

        private void Add_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Edit and Delete need a parameter, the selected profile, because their Executed handlers
        /// cast it to WifiProfile.
        /// </summary>
        private void Edit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter != null;
            e.Handled = true;
        }

        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter != null;
            e.Handled = true;
        }

        private void Add_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            AddNewProfile();
            e.Handled = true;
        }

        /// <summary>
        /// The editor gets the result of Clone rather than the listed item. Edits are saved through
        /// CreateProfile, the same call used for new profiles.
        /// </summary>
        private void Edit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var profile = (WifiProfile)e.Parameter;
            EditProfile(profile.Clone(), Properties.Resources.ProfileEditionFailed);
            e.Handled = true;
        }

        /// <summary>
        /// On a confirmed delete, success triggers RefreshWifi and failure shows a warning naming
        /// the profile.
        /// </summary>
        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var profile = (WifiProfile)e.Parameter;
            string message = String.Format(Properties.Resources.ProfileDeletionQuestion, profile.ProfileName);
            if (Root.NotificationHandler.Ask(message, false))
            {
                if (WifiService.DeleteProfile(profile))
                    this.RefreshWifi(Settings.Default.ProfileDeletionRefresh);
                else Root.NotificationHandler.Warn(String.Format(Properties.Resources.ProfileDeletionFailed, profile.ProfileName));
            }

            e.Handled = true;
        }
        #endregion
    }
}
