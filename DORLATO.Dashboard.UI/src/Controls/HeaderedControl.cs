using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Controls
{
    /// <summary>
    /// Content with a short header and a long one (the compact views show one or the other).
    /// </summary>
    public class HeaderedControl : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(HeaderedControl), new PropertyMetadata(null));
        public static readonly DependencyProperty LongHeaderProperty = DependencyProperty.Register("LongHeader", typeof(object), typeof(HeaderedControl), new PropertyMetadata(null));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public object LongHeader
        {
            get { return GetValue(LongHeaderProperty); }
            set { SetValue(LongHeaderProperty, value); }
        }
    }
}
