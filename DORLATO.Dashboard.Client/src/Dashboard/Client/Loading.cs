/*
 * A user control whose only code loads its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace DORLATO.DashBoard.Client
{
	public partial class Loading : UserControl
	{
		public Loading()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
