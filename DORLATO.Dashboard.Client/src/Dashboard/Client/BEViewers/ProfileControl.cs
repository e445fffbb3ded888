/*
 * A WPF user control that holds a UserProfile in a dependency property, so markup can bind or set
 * it. The Profile wrapper reads and writes that same registered slot.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Client.BEViewers
{
    /// <summary>
    /// Interaction logic for ProfileControl.xaml
    /// </summary>
    public partial class ProfileControl : UserControl
    {
        /// <summary>
        /// Registered under the name "Profile" with a null default, so the control shows no profile
        /// until one is assigned.
        /// </summary>
        public static readonly DependencyProperty ProfileProperty =
            DependencyProperty.Register("Profile", typeof(UserProfile), typeof(ProfileControl), new UIPropertyMetadata(null));

        public DORLATO.DashBoard.Core.BusinessEntities.UserProfile Profile
        {
            get { return (UserProfile) this.GetValue(ProfileProperty); }
            set { this.SetValue(ProfileProperty, value); }
        }

        public ProfileControl()
        {
            InitializeComponent();
        }
    }
}
