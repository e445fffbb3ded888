/*
 * Login dialog that collects a username and a password and enables its Apply command only when the
 * username is non-empty and the password meets the current PasswordRules. The constructor loads
 * the rules from PasswordSettings, which fires the rules callback that builds PasswordToolTip.
 * When the window becomes visible, it moves focus to the username box if that is empty, or else to
 * the password box if that is empty. Apply closes the dialog with a true result. The password is
 * read live from the password box and is never stored in a dependency property.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.Dashboard.UI.Controls;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Client.Windows
{
    public partial class LoginWindow : SimWindow, ILoginWindow
    {
        /// <summary>
        /// Its change callback rebuilds PasswordToolTip whenever the rules are replaced.
        /// </summary>
        public static readonly DependencyProperty PasswordRulesProperty =
            DependencyProperty.Register("PasswordRules"
            , typeof(PasswordRules), typeof(LoginWindow)
            , new PropertyMetadata(null, new PropertyChangedCallback(PasswordRulesChanged)));

        public static readonly DependencyProperty UsernameProperty =
            DependencyProperty.Register("Username", typeof(string), typeof(LoginWindow),
            new PropertyMetadata(null));

        public static readonly DependencyProperty PasswordInfoProperty =
            DependencyProperty.Register("PasswordInfo", typeof(PasswordInfo), typeof(LoginWindow),
            new PropertyMetadata(null));

        public static readonly DependencyProperty PasswordToolTipProperty =
            DependencyProperty.Register("PasswordToolTip", typeof(string), typeof(LoginWindow),
            new PropertyMetadata(null));

        public static readonly DependencyProperty CanRememberAnswerProperty =
            DependencyProperty.Register("CanRememberAnswer", typeof(bool), typeof(LoginWindow),
            new PropertyMetadata(false));

        public static readonly DependencyProperty RememberAnswerProperty =
            DependencyProperty.Register("RememberAnswer", typeof(bool), typeof(LoginWindow),
            new PropertyMetadata(false));

         /// <summary>
         /// Set when the window becomes visible; if both username and password are filled, it keeps
         /// its earlier value.
         /// </summary>
         public static readonly DependencyProperty FocusedElementProperty =
            DependencyProperty.Register("FocusedElement", typeof(UIElement), typeof(LoginWindow),
            new PropertyMetadata(null));

        public string Username
        {
            get { return (string)GetValue(UsernameProperty); }
            set { SetValue(UsernameProperty, value); }
        }

        /// <summary>
        /// Read from passwordBox each time and has no setter, so it can't be bound or assigned.
        /// </summary>
        public string Password
        {
            get { return (string)passwordBox.Password; }
        }

        public PasswordInfo PasswordInfo
        {
            get { return (PasswordInfo)GetValue(PasswordInfoProperty); }
            set { SetValue(PasswordInfoProperty, value); }
        }

        public PasswordRules PasswordRules
        {
            get 
            {
                return (PasswordRules)GetValue(PasswordRulesProperty);
            }

            set
            {
                SetValue(PasswordRulesProperty, value); 
            }
        }

        public string PasswordToolTip
        {
            get
            {
                return (string)GetValue(PasswordToolTipProperty);
            }
            set
            {
                SetValue(PasswordToolTipProperty, value);
            }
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

        public UIElement FocusedElement
        {
            get { return (UIElement)GetValue(FocusedElementProperty); }
            set { SetValue(FocusedElementProperty, value); }
        }

        public LoginWindow()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.PasswordActions, "Login window creating");

            InitializeComponent();

            // Set after InitializeComponent. A non-null value fires PasswordRulesChanged and
            // builds the tooltip; a null value leaves PasswordToolTip at its default null rather
            // than an empty string.
            PasswordRules = PasswordSettings.Default.PasswordRules;

            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.PasswordActions, "Login window created");

            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(LoginWindow_IsVisibleChanged);
        }

        /// <summary>
        /// Static callback registered on PasswordRulesProperty; it passes the new rules to the
        /// window instance.
        /// </summary>
        private static void PasswordRulesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var loginWindow = d as LoginWindow;
            if (loginWindow != null)
            {
                loginWindow.OnPasswordRulesChanged((PasswordRules)e.NewValue);
            }
        }

        /// <summary>
        /// Null rules clear the tooltip. Otherwise the format string, picked from MinLength and
        /// MaxLength, receives the password name as {0}, the minimum as {1}, the maximum as {2} and
        /// the input type message as {3}, and the format decides which of them appear.
        /// </summary>
        private void OnPasswordRulesChanged(PasswordRules rules)
        {
            if (rules == null)
            {
                this.PasswordToolTip = string.Empty;
            }
            else
            {
                var passwordName = PasswordRulesConverterHelper.GetPasswordName(rules.PasswordType);
                var formatPassword = PasswordRulesConverterHelper.GetToolTipFormat(rules.MinLength, rules.MaxLength);
                var inputMessage = PasswordRulesConverterHelper.GetInputTypeMessage(rules.InputType);
                this.PasswordToolTip = string.Format(formatPassword, passwordName, rules.MinLength, rules.MaxLength, inputMessage);
            }
        }

        private void LoginWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {

                // An empty username takes priority, so focus goes to the username box even when
                // the password is also empty.
                if (string.IsNullOrEmpty(this.Username))
                {
                    this.FocusedElement = usernameBox;
                }
                else
                {
                    if(string.IsNullOrEmpty(this.Password))
                    {
                        // The focus target is the inner UIControl of passwordBox, not the outer
                        // control.
                        this.FocusedElement = passwordBox.UIControl;
                   }
                }

            }
        }


        /// <summary>
        /// Re-evaluated by WPF's command system; marking the event handled stops the query from
        /// going on to other handlers.
        /// </summary>
        private void Apply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !string.IsNullOrEmpty(this.Username) && this.PasswordMatches(this.PasswordRules, this.Password);
            e.Handled = true;
        }

        private void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.PasswordActions, "Login button clicked");

            // Closes with a true result; the caller reads Username and Password afterwards.
            this.CloseDialog(true);
           e.Handled = true;
        }

        /// <summary>
        /// Null rules accept any password, including null. A MaxLength of 0 or less means there is
        /// no upper limit. With MinLength 4 and MaxLength 8, "abc" and "abcdefghi" fail the length
        /// checks, while "abcd" goes on to the pattern test.
        /// </summary>
        private bool PasswordMatches(PasswordRules rules, string password)
        {
            if (rules == null)
                return true;

            if (password == null)
            {
                return false;
            }

            if (password.Length < rules.MinLength)
                return false;

            if (rules.MaxLength > 0 && password.Length > rules.MaxLength)
                return false;

            // finally test "pattern"
            if (rules.ValuePattern != null && !RegexHelper.IsRegexMatch(password, rules.ValuePattern))
                return false;

            return true;
        }
    }
}
