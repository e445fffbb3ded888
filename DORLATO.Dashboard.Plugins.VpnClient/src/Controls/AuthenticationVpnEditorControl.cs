/*
 * Edits profiles that carry a password without ever showing the stored one. When the cloned
 * profile already has a password, the box shows a placeholder text. On Apply, the profile's
 * password is overwritten only if the box holds something other than that placeholder.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.VpnClient.Properties;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.VpnClient.Controls
{
	public class AuthenticationVpnEditorControl<T> : VpnEditorControl<T>
			where T : class, IAuthenticationVpnProfile, new()	
	{
		private PasswordControl passwordControl;
		
		public AuthenticationVpnEditorControl()
		{
		}

		protected virtual PasswordControl PasswordControl
		{
			get { return this.passwordControl; }
		}

		private void PasswordControl_Set(PasswordControl value)
		{
			this.passwordControl = value;
		}

		protected override void OnClonedProfileChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnClonedProfileChanged(e);
			if (this.PasswordControl != null && this.ClonedProfile != null) {
				if (!string.IsNullOrEmpty(this.ClonedProfile.LaunchInfo.Password)) {
					this.PasswordControl.Password = VpnClientRes.SamePassword;
				}
			}
		}

		protected override void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// An emptied box differs from the placeholder, so applying it stores an empty
			// password.
			if (this.PasswordControl != null && this.ClonedProfile != null && this.PasswordControl.Password != VpnClientRes.SamePassword) {
				this.ClonedProfile.LaunchInfo.Password = this.PasswordControl.Password;
			}
			base.Apply_Executed(sender, e);
		}
	}
}
