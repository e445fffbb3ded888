using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.UI.Controls
{
    /// <summary>
    /// A password box that can be named, styled (PasswordStyle, which the input validators switch)
    /// and read like the other input controls.
    /// </summary>
    public class PasswordControl : UserControl
    {
        public static readonly DependencyProperty PasswordStyleProperty =
            DependencyProperty.Register("PasswordStyle", typeof(Style), typeof(PasswordControl), new PropertyMetadata(null, OnPasswordStyleChanged));

        private readonly PasswordBox _passwordBox;

        public PasswordControl()
        {
            _passwordBox = new PasswordBox();
            Content = _passwordBox;
        }

        /// <summary>
        /// Null is stored as an empty password.
        /// </summary>
        public string Password
        {
            get { return _passwordBox.Password; }
            set { _passwordBox.Password = value ?? string.Empty; }
        }

        /// <summary>
        /// The style of the inner password box.
        /// </summary>
        public Style PasswordStyle
        {
            get { return (Style)GetValue(PasswordStyleProperty); }
            set { SetValue(PasswordStyleProperty, value); }
        }

        /// <summary>
        /// The element that takes the keyboard focus.
        /// </summary>
        public UIElement UIControl
        {
            get { return _passwordBox; }
        }

        private static void OnPasswordStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (PasswordControl)d;
            control._passwordBox.Style = (Style)e.NewValue;
        }
    }
}
