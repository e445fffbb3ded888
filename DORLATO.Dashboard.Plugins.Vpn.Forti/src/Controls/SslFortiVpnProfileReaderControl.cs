/*
 * A WPF user control that keeps an SslFortiVpnProfile in a dependency property, so bindings and
 * styles can set it; the CLR property only wraps GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

using DORLATO.Dashboard.Plugins.Vpn.Forti.BusinessEntities;
using DORLATO.Dashboard.Plugins.VpnClient.BusinessEntities;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.Vpn.Forti.Controls
{
	/// <summary>
	/// Interaction logic for SslFortiVpnProfileReaderControl.xaml
	/// </summary>
	public partial class SslFortiVpnProfileReaderControl : TSUserControl
	{
		#region Fields (1) 

		/// <summary>
		/// Registered with a null default and no change callback, so VpnProfile reads null until
		/// something sets it.
		/// </summary>
		public static readonly DependencyProperty VpnProfileProperty =
			DependencyProperty.Register("VpnProfile",
										typeof(SslFortiVpnProfile),
										typeof(SslFortiVpnProfileReaderControl),
										new UIPropertyMetadata(null));

		#endregion Fields 

		#region Constructors (1) 

		public SslFortiVpnProfileReaderControl()
		{
			// Builds the control's XAML content; it must run before any named element is used.
			InitializeComponent();
		}

		#endregion Constructors 

		#region Properties (1) 

		public SslFortiVpnProfile VpnProfile
		{
			get { return (SslFortiVpnProfile)GetValue(VpnProfileProperty); }
			set { SetValue(VpnProfileProperty, value); }
		}

		#endregion Properties 
	}
}
