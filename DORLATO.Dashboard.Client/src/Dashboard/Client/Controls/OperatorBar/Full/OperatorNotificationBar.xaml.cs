/*
 * A WPF user control that carries an IServices instance through the bindable Services dependency
 * property for its XAML to bind against; no logic runs when the value changes.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Controls.OperatorBar.Full
{
    public partial class OperatorNotificationBar : UserControl
    {
        /// <summary>
        /// Registered with a null default and no change callback.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(OperatorNotificationBar), new UIPropertyMetadata(null));
        public IServices Services
        {
            get
            {
                return (IServices)GetValue(ServicesProperty);
            }
            set
            {
                SetValue(ServicesProperty, value);
            }
        }

        public OperatorNotificationBar()
        {
            InitializeComponent();
        }
    }
}
