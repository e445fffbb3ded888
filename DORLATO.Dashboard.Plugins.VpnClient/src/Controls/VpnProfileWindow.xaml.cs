using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using DORLATO.Dashboard.CoreUI.Commands;
using Base = DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    /// <summary>
    /// Logica di interazione per VpnProfileWindow.xaml
    /// </summary>
    public partial class VpnProfileWindow : BaseWindow
    {
        
        #region Dependency Properties

        /// <summary>
        /// Gets or sets the <see cref="IVpnClient"/> to use.
        /// </summary>
        public IVpnClient VpnClient
        {
            get { return (IVpnClient)GetValue(VpnClientProperty); }
            set { SetValue(VpnClientProperty, value); }
        }

        /// <summary>
        /// Both properties default to null until the caller assigns them.
        /// </summary>
        public static readonly DependencyProperty VpnClientProperty =
            DependencyProperty.Register("VpnClient", typeof(IVpnClient), typeof(VpnProfileWindow),
            new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the <see cref="IVpnProfile"/> to use.
        /// </summary>
        public IVpnProfile VpnProfile
        {
            get { return (IVpnProfile)GetValue(VpnProfileProperty); }
            set { SetValue(VpnProfileProperty, value); }
        }

        public static readonly DependencyProperty VpnProfileProperty =
            DependencyProperty.Register("VpnProfile", typeof(IVpnProfile), typeof(VpnProfileWindow), new PropertyMetadata(null));

        #endregion

        public VpnProfileWindow()
        {
            InitializeComponent();
        }


        private void manageVpnProfiles_CanBeExecuted(object sender, CanExecuteRoutedEventArgs e)
        {
            // The Save command stays disabled until VpnClient is set, so the dialog cannot be
            // confirmed without a client; VpnProfile may still be null here.
            e.CanExecute = (VpnClient != null);
            // Marking the event handled stops the routed query from reaching outer command
            // bindings for the same command.
            e.Handled = true;
        }

        private void manageVpnProfiles_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The client's editor, the root of its template under the presenter, applies first
            // what it keeps apart from the profile, such as a typed password.
            DependencyObject presenter = VisualTreeHelper.GetChildrenCount(editor) > 0 ? VisualTreeHelper.GetChild(editor, 0) : null;
            if (presenter != null && VisualTreeHelper.GetChildrenCount(presenter) > 0)
            {
                ((RoutedCommand)Gui.Apply).Execute(null, VisualTreeHelper.GetChild(presenter, 0) as IInputElement);
            }
            // Closing with true gives the caller a positive dialog result; the chosen profile is
            // read back from VpnProfile afterwards.
            base.CloseDialog(true);
            e.Handled = true;
        }
    }
}
