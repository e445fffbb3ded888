using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.Client.Controls.Networks
{
    /// <summary>
    /// A network control of the Light view under its header: the short header is shown, the long
    /// one is the tool tip.
    /// </summary>
    public class HeaderedControl : HeaderedContentControl
    {
        public static readonly DependencyProperty LongHeaderProperty =
            DependencyProperty.Register("LongHeader", typeof(object), typeof(HeaderedControl), new UIPropertyMetadata(null));

        public HeaderedControl()
        {
            SetBinding(ToolTipProperty, new System.Windows.Data.Binding("LongHeader") { Source = this });
        }

        public object LongHeader
        {
            get { return GetValue(LongHeaderProperty); }
            set { SetValue(LongHeaderProperty, value); }
        }
    }
}
