/*
 * Exposes two dependency properties, Element and Message, each typed object with a null default,
 * so bindings and templates can supply either; the CLR wrappers only forward to GetValue and
 * SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.DashBoard.Client
{
	public class SwitchUserControl : UserControl
	{
		public static readonly DependencyProperty ElementProperty =
			DependencyProperty.Register("Element", typeof(object), typeof(SwitchUserControl), new UIPropertyMetadata(null));
		public static readonly DependencyProperty MessageProperty =
			DependencyProperty.Register("Message", typeof(object), typeof(SwitchUserControl), new UIPropertyMetadata(null));

		public object Element
		{
			get { return GetValue(ElementProperty); }
			set { SetValue(ElementProperty, value); }
		}
		public object Message
		{
			get { return GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}
	}
}
