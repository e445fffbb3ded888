/*
 * Edits generic VPN profiles, with a Remove command that detaches the device from the edited
 * clone.
 */
using System.Windows.Input;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
	public partial class GenericVpnClientEditorControl : VpnEditorControl<GenericVpnProfile>
	{
		public GenericVpnClientEditorControl()
		{
			this.InitializeComponent();
		}

		//---------------------------------------//
		// REMOVE

		private void Remove_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Remove is enabled only when a clone and its info both exist, so the handler below
			// can use both.
			e.CanExecute = (this.ClonedProfile != null) && (this.ClonedProfile.Info != null);
			e.Handled = true;
		}

		private void Remove_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.ClonedProfile.Info.Device = null;
			e.Handled = true;
		}
	}
}
