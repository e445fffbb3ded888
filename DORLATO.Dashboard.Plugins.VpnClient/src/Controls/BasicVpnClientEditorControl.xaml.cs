/*
 * Code-behind for a GenericVpnProfile editor that handles a command clearing the device on
 * ClonedProfile.
 */
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
    /// <summary>
    /// Interaction logic for BasicVpnClientEditorControl.xaml
    /// </summary>
    public partial class BasicVpnClientEditorControl : VpnEditorControl<GenericVpnProfile>
    {
        public BasicVpnClientEditorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Enabled only when ClonedProfile and its Info both exist; marking the event handled stops
        /// further routing.
        /// </summary>
        void ClearBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (ClonedProfile != null && ClonedProfile.Info != null);
            e.Handled = true;
        }

        /// <summary>
        /// This relies on the CanExecute guard to ensure ClonedProfile and its Info are not null.
        /// </summary>
        void ClearBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ClonedProfile.Info.Device = null;
            e.Handled = true;
        }
    }
}
