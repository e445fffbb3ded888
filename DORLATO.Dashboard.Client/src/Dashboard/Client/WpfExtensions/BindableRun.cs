/*
 * Run whose Text follows the bindable BoundText property and whose IsEnabled mirrors its parent
 * element. Text updates are posted to the dispatcher, and the parent subscription lives only
 * between Loaded and Unloaded.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Client.WpfExtensions
{
    public class BindableRun : Run
    {
        public static readonly DependencyProperty BoundTextProperty = DependencyProperty.Register(
            "BoundText", typeof(string), typeof(BindableRun), new PropertyMetadata(OnBoundTextChanged));

        public string BoundText
        {
            get { return (string)GetValue(BoundTextProperty); }
            set { SetValue(BoundTextProperty, value); }
        }

        public BindableRun()
        {
            Loaded += BindableRun_Loaded;
            Unloaded += BindableRun_Unloaded;
        }

        private static void OnBoundTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Run phrase = (Run)d;
            // Text is assigned later through BeginInvoke at Normal priority, not inside the
            // property-change callback.
            Procedure proc = () => phrase.Text = (string)e.NewValue;
            phrase.Dispatcher.BeginInvoke(DispatcherPriority.Normal, proc);
        }

        private void BindableRun_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaching here keeps the parent from holding this run after unload; parents that are
            // not UIElement were never subscribed.
            if (Parent is UIElement)
            {
                ((UIElement)Parent).IsEnabledChanged -= Parent_IsEnabledChanged;
            }
        }

        private void BindableRun_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a UIElement parent exposes IsEnabledChanged, so other parents are not tracked.
            if (Parent is UIElement)
            {
                ((UIElement)Parent).IsEnabledChanged += Parent_IsEnabledChanged;
            }
        }

        void Parent_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Copies the parent's new enabled state to this run.
            if (e.NewValue is bool)
            {
                this.IsEnabled = (bool)e.NewValue;
            }
        }
    }
}
