/*
 * A WPF user control that carries an IServices object as a dependency property, so XAML can supply
 * it by binding, and builds its visual content from markup when constructed.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.Interfaces;
using System.IO.Pipes;
using System.ServiceModel;
using DORLATO.SimEap.AuthLibrary;

namespace DORLATO.DashBoard.Client
{
    public partial class MainConnectionControl : UserControl
    {
		public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(MainConnectionControl), new UIPropertyMetadata(null));

		public IServices Services
		{
			// Returns null until a value is set or bound, because the registered default is null.
			get { return (IServices)GetValue(ServicesProperty); }
			set { SetValue(ServicesProperty, value); }
		}

		public MainConnectionControl()
		{
			this.InitializeComponent();
		}
	}
}
