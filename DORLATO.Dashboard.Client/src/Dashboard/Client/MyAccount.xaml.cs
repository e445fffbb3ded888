/*
 * Account panel where the user edits the password stored for the current SIM repository entry and
 * asks the profile updater to refresh. Both services are dependency properties and must be set
 * before the handlers run. The password box is filled from the current entry when the panel
 * becomes visible and cleared when it is hidden.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.DashBoard.Core.Interfaces;

namespace DORLATO.DashBoard.Client
{
    /// __<summary>__
    /// Logique d'interaction pour MyAccount.xaml
    /// __</summary>__
    public partial class MyAccount : UserControl
    {
        public static readonly DependencyProperty ProfileUpdaterProperty = DependencyProperty.Register("ProfileUpdater", typeof(IProfileUpdaterService), typeof(MyAccount), new UIPropertyMetadata(null));
        public static readonly DependencyProperty RepositoryProperty = DependencyProperty.Register("SimRepositoriesService", typeof(ISimRepositoriesService), typeof(MyAccount), new UIPropertyMetadata(null));

        public IProfileUpdaterService ProfileUpdater
        {
            get => (IProfileUpdaterService)GetValue(ProfileUpdaterProperty);
            set => SetValue(ProfileUpdaterProperty, value);
        }

        public ISimRepositoriesService SimRepositoriesService
        {
            get => (ISimRepositoriesService)GetValue(RepositoryProperty);
            set => SetValue(RepositoryProperty, value);
        }

        public MyAccount()
        {
            this.InitializeComponent();
        }

        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            // With no current repository entry, nothing is saved and no refresh is requested.
            if (this.SimRepositoriesService.Current == null)
                return;

            // Repositories are saved only when the box holds a non-empty password that differs
            // from the stored one, so an empty box keeps the stored password. The refresh runs
            // either way.
            if (!string.IsNullOrEmpty(this.passwordBox.Password) &&
                this.SimRepositoriesService.Current.Password != this.passwordBox.Password)
            {
                this.SimRepositoriesService.Current.Password = this.passwordBox.Password;
                this.SimRepositoriesService.SaveRepositories();
            }
            this.ProfileUpdater.RefreshImmediatly();
        }

        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler reads the control's Visibility rather than the event's new value. When
            // hidden, the box is cleared so the password does not stay in it.
            if (this.Visibility == Visibility.Visible)
            {
                if (this.SimRepositoriesService.Current == null)
                    return;

                this.passwordBox.Password = this.SimRepositoriesService.Current.Password;
            }
            else
            {
                this.passwordBox.Password = null;
            }
        }
    }
}
