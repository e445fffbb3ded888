/*
 * Holds one Sms as a bindable dependency property with no change callback, so the XAML view can
 * show whichever message is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.UI.Controls;
namespace DORLATO.Dashboard.Client.Controls.SmsControls
{
    public partial class SmsReader : TSUserControl
    {
        public static readonly DependencyProperty SmsProperty =
            DependencyProperty.Register("Sms", typeof(Sms), typeof(SmsReader));

        public SmsReader()
        {
            InitializeComponent();
        }

        public Sms Sms
        {
            get { return (Sms)GetValue(SmsProperty); }
            set { SetValue(SmsProperty, value); }
        }
    }
}
