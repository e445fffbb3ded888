/*
 * A WPF user control whose code-behind only builds its markup-defined content when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Xml.XPath;
using System.Windows.Interop;

namespace DORLATO.DashBoard.Client
{
    public partial class ServicesBar : UserControl
    {
		public ServicesBar()
		{
			this.InitializeComponent();
		}
	}
}
