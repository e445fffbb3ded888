/*
 * Gives a progress-bar-style user control two bindable double properties, Value and Maximum,
 * stored as WPF dependency properties so a parent can data-bind them.
 */
using System.Windows;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Plugins.Usage.Controls.Common
{
    public partial class ExtendedProgressBar : TSUserControl
    {
        public ExtendedProgressBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both default to 0.0 and register no coercion or validation callback, so nothing here
        /// keeps Value between zero and Maximum.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(ExtendedProgressBar), new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(ExtendedProgressBar), new UIPropertyMetadata(0.0));

        /// <summary>
        /// The wrappers only forward to GetValue and SetValue; WPF bindings set the dependency
        /// property directly, so logic added to a setter would not run for bound values.
        /// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
