/*
 * A password prompt that checks input against a set of rules. Assigning PasswordRules rebuilds the
 * tooltip through the dependency property's change callback. The Apply command is enabled only
 * while the typed password satisfies those rules, and executing it closes the dialog with a true
 * result.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Client.Windows;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Logique d'interaction pour PasswordWindow.xaml
    /// </summary>
    public partial class PasswordWindow : BasePasswordWindow, IPasswordWindow
    {
        #region Properties
        /// <summary>
        /// Holds the rules the typed password is checked against. PasswordRulesChanged runs
        /// whenever the value changes and refreshes PasswordToolTip.
        /// </summary>
        public static readonly DependencyProperty PasswordRulesProperty =
            DependencyProperty.Register(
                "PasswordRules", 
                typeof (PasswordRules), 
                typeof(PasswordWindow),
                new UIPropertyMetadata(null, PasswordRulesChanged));

        /// <summary>
        /// Read straight from the PasswordBox, so it always reflects the current input.
        /// </summary>
        public string Password
        {
            get
            {
                return passwordBox.Password;
            }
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

        /// <summary>
        /// Text derived from PasswordRules, kept as a dependency property so the XAML can bind to
        /// it.
        /// </summary>
        public static readonly DependencyProperty PasswordToolTipProperty =
            DependencyProperty.Register(
                "PasswordToolTip",
                typeof(string),
                typeof(PasswordWindow),
                new UIPropertyMetadata(null));

        public string PasswordToolTip
        {
            get
            {
                return (string) GetValue(PasswordToolTipProperty);
            }
            set
            {
                SetValue(PasswordToolTipProperty, value);
            }
        }
        #endregion Properties

        public PasswordWindow()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Info, DiagnosticSwitches.PasswordActions, "Password window creating");
            InitializeComponent();

            // Moving from the null default to a non-null value fires PasswordRulesChanged, which
            // fills the tooltip. If the setting is null, nothing changes and the tooltip stays
            // null.
            PasswordRules = PasswordSettings.Default.PasswordRules;
            TraceWriter.WriteLine(TraceWriterLevel.Info, DiagnosticSwitches.PasswordActions, "Password window created");
        }

        static void PasswordRulesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var window = d as PasswordWindow;
            if (window != null)
            {
                window.OnPasswordRulesChanged((PasswordRules) e.NewValue);
            }
        }

        /// <summary>
        /// For null rules, the tooltip is cleared to an empty string instead of being left with
        /// text for the previous rules.
        /// </summary>
        void OnPasswordRulesChanged(PasswordRules rules)
        {
            if(rules == null)
            {
                PasswordToolTip = string.Empty;
                return;
            }
            
            var format = PasswordRulesConverterHelper.GetToolTipFormat(rules.MinLength, rules.MaxLength);
            var name = PasswordRulesConverterHelper.GetPasswordName(rules.PasswordType);
            var value = PasswordRulesConverterHelper.GetInputTypeMessage(rules.InputType);
            // The format string from the helper depends on the min and max lengths and receives,
            // in order, the password name, the min length, the max length and the input-type
            // message.
            PasswordToolTip = string.Format(format, name, rules.MinLength, rules.MaxLength, value);

        }

		#region Event Handler
		void Apply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
            // Re-evaluated by the command system, so Apply stays disabled until the password fits
            // the rules.
            e.CanExecute = PasswordMatches(PasswordRules, Password);
			e.Handled = true;
		}

		void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
		{
            TraceWriter.WriteLine(TraceWriterLevel.Info, DiagnosticSwitches.PasswordActions, "Password button clicked");
			CloseDialog(true);
			e.Handled = true;
		}
        #endregion Event Handler

		#region Private Mehods
        /// <summary>
        /// Passes when no rules are set. A null password fails. With MinLength 4 and MaxLength 8,
        /// "abc" fails and "abcd" passes the length checks and then still has to match ValuePattern
        /// if one is set.
        /// </summary>
        private bool PasswordMatches(PasswordRules rules, string password)
        {
            if (rules == null)
            {
                return true;
            }

            if (password == null)
            {
                return false;
            }

           if( password.Length < rules.MinLength)
           {
               return false;
           }

           // A MaxLength of zero or less means no upper limit.
           if(rules.MaxLength > 0 && password.Length > rules.MaxLength)
           {
               return false;
           }

           return (rules.ValuePattern == null ||
                RegexHelper.IsRegexMatch(password, rules.ValuePattern));
        }
		#endregion Private Mehods
    }
}
