/*
 * A WPF footer control that exposes the dashboard IServices through the bindable Services
 * dependency property for its XAML; its code-behind has no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Views.FullView
{
    public partial class Footer : UserControl
    {
        /// <summary>
        /// Null by default, with no change callback.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(Footer), new UIPropertyMetadata(null));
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

        public Footer()
        {
            InitializeComponent();
        }
    }
}
