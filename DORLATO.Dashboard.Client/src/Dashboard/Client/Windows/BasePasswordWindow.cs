/*
 * Base window that holds password prompt state as dependency properties, so that XAML can bind to
 * it: the PasswordInfo object, whether the answer may be remembered, and whether the user chose to
 * remember it. As a SimWindow it also closes itself when the current device changes.
 */
using System.Windows;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Base class for the PasswordWindow
    /// </summary>
    public class BasePasswordWindow : SimWindow, IBasePasswordWindow
    {        
        /// <summary>
        /// Password details for the prompt; null by default.
        /// </summary>
        public static readonly DependencyProperty PasswordInfoProperty =
DependencyProperty.Register("PasswordInfo", typeof(PasswordInfo), typeof(BasePasswordWindow),
new PropertyMetadata(null));

        /// <summary>
        /// Whether the answer should be remembered; false by default.
        /// </summary>
        public static readonly DependencyProperty RememberAnswerProperty =
           DependencyProperty.Register("RememberAnswer", typeof(bool), typeof(BasePasswordWindow),
           new PropertyMetadata(false));

        /// <summary>
        /// Whether remembering the answer is allowed; false by default.
        /// </summary>
        public static readonly DependencyProperty CanRememberAnswerProperty =
           DependencyProperty.Register("CanRememberAnswer", typeof(bool), typeof(BasePasswordWindow),
           new PropertyMetadata(false));

        public PasswordInfo PasswordInfo
        {
            get { return (PasswordInfo)GetValue(PasswordInfoProperty); }
            set { SetValue(PasswordInfoProperty, value); }
        }

        public bool CanRememberAnswer
        {
            get { return (bool)GetValue(CanRememberAnswerProperty); }
            set { SetValue(CanRememberAnswerProperty, value); }
        }

        public bool RememberAnswer
        {
            get { return (bool)GetValue(RememberAnswerProperty); }
            set { SetValue(RememberAnswerProperty, value); }
        }
    }
}
