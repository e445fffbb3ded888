/*
 * A dialog that collects an old password, a new one and its confirmation, and checks them against
 * optional rules before Apply is allowed. Setting OldPasswordRules or NewPasswordRules builds
 * tooltip text from the rule limits. The same text doubles as the validation message when a
 * password breaks its rules. Apply_CanExecute runs every check in a fixed order and writes the
 * first failure to ValidationMsg, so the message keeps pace with the input. Apply_Executed only
 * closes the dialog with a true result, and the entered values stay readable through OldPassword
 * and NewPassword.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.Helpers;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Settings;
using DORLATO.Dashboard.UI.Controls;

namespace DORLATO.Dashboard.Client.Windows
{
    /// <summary>
    /// Interaction logic for PasswordModificationWindow.xaml
    /// </summary>
    public partial class PasswordModificationWindow : BasePasswordWindow, IPasswordModificationWindow
    {
        #region Dependency Properties

        /// <summary>
        /// Holds the first failed check found by Apply_CanExecute, or null once every check passes.
        /// </summary>
        public static readonly DependencyProperty ValidationMsgProperty =
            DependencyProperty.Register("ValidationMsg", typeof(string), typeof(PasswordModificationWindow), new UIPropertyMetadata());

        /// <summary>
        /// Changing these rules recomputes both new-password tooltips through
        /// NewPasswordRulesChanged.
        /// </summary>
        public static readonly DependencyProperty NewPasswordRulesProperty =
            DependencyProperty.Register("NewPasswordRules", typeof(PasswordRules), typeof(PasswordModificationWindow), new UIPropertyMetadata(null, NewPasswordRulesChanged));

        public static readonly DependencyProperty NewPasswordToolTipProperty =
            DependencyProperty.Register("NewPasswordToolTip", typeof(string), typeof(PasswordModificationWindow), new UIPropertyMetadata());

        public static readonly DependencyProperty ConfirmNewPasswordToolTipProperty =
            DependencyProperty.Register("ConfirmNewPasswordToolTip", typeof(string), typeof(PasswordModificationWindow), new UIPropertyMetadata());

        /// <summary>
        /// Changing these rules recomputes OldPasswordToolTip through OldPasswordRulesChanged.
        /// </summary>
        public static readonly DependencyProperty OldPasswordRulesProperty =
            DependencyProperty.Register("OldPasswordRules", typeof(PasswordRules), typeof(PasswordModificationWindow), new UIPropertyMetadata(null, OldPasswordRulesChanged));

        public static readonly DependencyProperty OldPasswordToolTipProperty =
            DependencyProperty.Register("OldPasswordToolTip", typeof(string), typeof(PasswordModificationWindow), new UIPropertyMetadata());

        public static readonly DependencyProperty IsPasswordVisibleProperty =
            DependencyProperty.Register("IsPasswordVisible", typeof(bool), typeof(PasswordModificationWindow), new UIPropertyMetadata(false));

        public static readonly DependencyProperty PinInfoProperty =
            DependencyProperty.Register("PinInfo", typeof(PinInfo), typeof(PasswordModificationWindow), new UIPropertyMetadata());

        #endregion Dependency Properties

        public PasswordRules NewPasswordRules
        {
            get { return (PasswordRules)GetValue(NewPasswordRulesProperty); }
            set { SetValue(NewPasswordRulesProperty, value); }
        }

        public string NewPasswordToolTip
        {
            get { return (string)GetValue(NewPasswordToolTipProperty); }
            set { SetValue(NewPasswordToolTipProperty, value); }
        }

        public string ConfirmNewPasswordToolTip
        {
            get { return (string)GetValue(ConfirmNewPasswordToolTipProperty); }
            set { SetValue(ConfirmNewPasswordToolTipProperty, value); }
        }

        public PasswordRules OldPasswordRules
        {
            get { return (PasswordRules)GetValue(OldPasswordRulesProperty); }
            set { SetValue(OldPasswordRulesProperty, value); }
        }

        public string OldPasswordToolTip
        {
            get { return (string)GetValue(OldPasswordToolTipProperty); }
            set { SetValue(OldPasswordToolTipProperty, value); }
        }

        public string ValidationMsg
        {
            get { return (string)GetValue(ValidationMsgProperty); }
            set { SetValue(ValidationMsgProperty, value); }
        }

        /// <summary>
        /// Read directly from the password boxes on each access, so the value always reflects what
        /// has been typed so far. The new and confirm properties work the same way.
        /// </summary>
        public string OldPassword
        {
            get { return this.oldPassword.Password; }
        }

        public string NewPassword
        {
            get { return this.newPassword.Password; }
        }

        protected string ConfirmPassword
        {
            get { return this.confirmPassword.Password; }
        }

        public bool IsPasswordVisible
        {
            get { return (bool)GetValue(IsPasswordVisibleProperty); }
            set { SetValue(IsPasswordVisibleProperty, value); }
        }

        public PasswordModificationWindow()
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.PasswordActions, "Password Modification window creating");
            InitializeComponent();
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.PasswordActions, "Password Modification window created");
        }

        /// <summary>
        /// This static callback is required by the dependency property system. It forwards the new
        /// rules to the window instance, and ignores any other kind of object.
        /// </summary>
        private static void NewPasswordRulesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var win = d as PasswordModificationWindow;
            if (win != null)
                win.OnNewPasswordRulesChanged((PasswordRules)e.NewValue);
        }

        private static void OldPasswordRulesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var win = d as PasswordModificationWindow;
            if (win != null)
                win.OnOldPasswordRulesChanged((PasswordRules)e.NewValue);
        }

        private void OnOldPasswordRulesChanged(PasswordRules rules)
        {
            OldPasswordToolTip = GetToolTip(rules);
        }

        private void OnNewPasswordRulesChanged(PasswordRules rules)
        {
            NewPasswordToolTip = GetToolTip(rules);
            // The confirm field shows the same limits as the new password, because it must equal
            // the new password.
            ConfirmNewPasswordToolTip = NewPasswordToolTip;
        }

        /// <summary>
        /// Returns empty text when no rules are set. Otherwise the format chosen from the minimum
        /// and maximum lengths is filled with placeholders 0 to 3: the password name, the minimum
        /// length, the maximum length and the input type message. Example: rules with MinLength 4
        /// and MaxLength 8 fill placeholders 1 and 2 with 4 and 8.
        /// </summary>
        private string GetToolTip(PasswordRules rules)
        {
            if (rules == null)
                return string.Empty;

            var toolTip = PasswordRulesConverterHelper.GetToolTipFormat(rules.MinLength, rules.MaxLength);
            var passwordName = PasswordRulesConverterHelper.GetPasswordName(rules.PasswordType);
            var inputTypeMessage = PasswordRulesConverterHelper.GetInputTypeMessage(rules.InputType);
            return string.Format(toolTip, passwordName, rules.MinLength, rules.MaxLength, inputTypeMessage);
        }

        private void Apply_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The order matters: old password rules first, then new password rules, then a new
            // password that differs from the old one, then a matching confirmation. Only the first
            // failure is reported. Example: a valid old password and a valid new password
            // identical to it give PinCodesNoChange, even if the confirmation is also different.
            if (!PasswordMatches(OldPasswordRules, OldPassword))
                ValidationMsg = OldPasswordToolTip;
            else if (!PasswordMatches(NewPasswordRules, NewPassword))
                ValidationMsg = NewPasswordToolTip;
            else if (NewPassword == OldPassword)
                ValidationMsg = GlobalResources.PinCodesNoChange;
            else if (NewPassword != ConfirmPassword)
                ValidationMsg = GlobalResources.PinCodesDifferent;
            else
            {
                ValidationMsg = null;
                // CanExecute starts out false, so this branch is the only one that enables Apply.
                e.CanExecute = true;
            }
            // Marking the query handled stops it from routing further, so no outer handler can
            // override the result.
            e.Handled = true;
        }

        private void Apply_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TraceWriter.WriteLine(TraceWriterLevel.Debug, DiagnosticSwitches.PasswordActions, "Password button clicked");
            // Passes true to the inherited CloseDialog. The passwords have already been checked,
            // because the command can only run while Apply_CanExecute allows it.
            CloseDialog(true);
            e.Handled = true;
        }

        /// <summary>
        /// The checks run in order and return at the first failure. Example: with MinLength 4 and
        /// MaxLength 8, "123" fails on length, while "12345" passes the length checks and must then
        /// match ValuePattern if one is set. With MaxLength 0, a 20-character password passes the
        /// length checks.
        /// </summary>
        private bool PasswordMatches(PasswordRules rules, string password)
            // rules are optional
        {
            // Missing rules accept any password, including null.
            if (rules == null)
                return true;

            // Wrong with a null password
            if (password == null)
                return false;

            // Length 
            if (password.Length < rules.MinLength)
                return false;
            // length 0 is the same as null length
            if (rules.MaxLength > 0 && password.Length > rules.MaxLength)
                return false;

            // pattern
            if (rules.ValuePattern != null && !RegexHelper.IsRegexMatch(password, rules.ValuePattern))
                return false;

            // ok
            return true;
        }
    }
}
