/*
 * A control deriving from TSUserControl that exposes an IServices instance as a bindable
 * dependency property, null by default; apart from loading its markup in the constructor, it adds
 * no logic of its own.
 */
namespace DORLATO.DashBoard.Client
{
	using System.ServiceModel;
	using System.ServiceModel.Channels;
	using System.Windows;
	using System.Windows.Controls;
	using noNamespace;
	using DORLATO.DashBoard.Core.Interfaces;

	public partial class Connection3GControl : TSUserControl
	{
		public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(Connection3GControl), new UIPropertyMetadata(null));

		public IServices Services
		{
			get { return (IServices)GetValue(ServicesProperty); }
			set { SetValue(ServicesProperty, value); }
		}

		public Connection3GControl()
		{
			InitializeComponent();
		}


	}
}
