/*
 * Provides a WPF control for mobile connection settings and SIM PIN management. Services, Settings
 * and SettingsHelper are dependency properties, and a SettingsHelper change is passed on to a
 * private PinViewModel that stores or deletes a saved PIN. The constructor caches binding
 * expressions so that a button can push the APN and access technology edits into Settings on
 * demand. Routed command handlers run the PIN actions through
 * Services.DongleService.SimService.SimHelper. Dialogs open on the UI thread through TaskManager,
 * and a failed SIM call shows a warning.
 */
using DORLATO.Dashboard.Client.Interfaces;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Client.ViewModel;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using DORLATO.Dashboard.CoreUI;
using DORLATO.Dashboard.Resources.Interop;
using DORLATO.Dashboard.Resources.Client;
using DORLATO.Dashboard.Client.Properties;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    /// <summary>
    /// Interaction logic for MobileConfiguration.xaml
    /// </summary>
    public partial class MobileConfiguration : TSUserControl
    {
        /// <summary>
        /// Defaults to null. The PIN methods go through Services.DongleService without a null
        /// check, so it must be set before any PIN command other than ChangePin's CanExecute runs.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty =
            DependencyProperty.Register("Services", typeof(IServices), typeof(MobileConfiguration), new UIPropertyMetadata(null));

        public static readonly DependencyProperty SettingsProperty =
            DependencyProperty.Register("Settings", typeof(UserSettings), typeof(MobileConfiguration), new UIPropertyMetadata(null));

        /// <summary>
        /// The change callback keeps PinHandler's helper in step with this property, so PinHandler
        /// never holds a stale helper.
        /// </summary>
        public static readonly DependencyProperty SettingsHelperProperty = DependencyProperty.Register("SettingsHelper", typeof(ISettingsHelper), typeof(MobileConfiguration), new PropertyMetadata(null, OnSettingsHelperChanged));

        private static void OnSettingsHelperChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as MobileConfiguration;
            if (ctrl != null)
            {
                // The "as" cast turns a null or non-ISettingsHelper value into null, so clearing
                // the property also clears the view model's helper.
                ctrl.PinHandler.SettingsHelper = e.NewValue as ISettingsHelper;
            }
        }

        public IServices Services
        {
            get { return (IServices)GetValue(ServicesProperty); }
            set { SetValue(ServicesProperty, value); }
        }

        public UserSettings Settings
        {
            get { return (UserSettings)GetValue(SettingsProperty); }
            set { SetValue(SettingsProperty, value); }
        }

        public ISettingsHelper SettingsHelper
        {
            get => (ISettingsHelper)GetValue(SettingsHelperProperty);
            set => SetValue(SettingsHelperProperty, value);
        }

        /// <summary>
        /// Created in the constructor. Its SettingsHelper comes only from OnSettingsHelperChanged.
        /// </summary>
        private PinViewModel PinHandler { get; set; }

        /// <summary>
        /// Captured once in the constructor and reused by ChangeApnTechno_Click to push or refresh
        /// values explicitly.
        /// </summary>
        public BindingExpression AccessPointNameBindingExpression { get; private set; }
        public BindingExpression AccessTechnologyBindingExpression { get; private set; }
        public BindingExpression AllowsAbroadConnectionsBindingExpression { get; private set; }

        public MobileConfiguration()
        {
            InitializeComponent();

            PinHandler = new PinViewModel();

            // Must follow InitializeComponent, which creates apnText and the other named elements.
            // GetBindingExpression returns null when no binding is set on that property.
            AccessPointNameBindingExpression = apnText.GetBindingExpression(ComboBox.TextProperty);
            AccessTechnologyBindingExpression = accessTechnologyControl.GetBindingExpression(Selector.SelectedItemProperty);
            AllowsAbroadConnectionsBindingExpression = allowsAbroadConnectionsCheckbox.GetBindingExpression(CheckBox.IsCheckedProperty);
        }

        /// <summary>
        /// Commits the APN and access technology edits to Settings together. The APN is compared
        /// before and after so the user gets a popup only on a real change.
        /// </summary>
        private void ChangeApnTechno_Click(object sender, RoutedEventArgs e)
        {
            // On enregistre une save de cette valeur afin de la comparer après actualisation
            string oldValue = Settings.AccessPointName;

            // On force la mise a jour des valeurs.
            AccessPointNameBindingExpression.UpdateSource();
            AccessTechnologyBindingExpression.UpdateSource();

            // Example: the stored APN is "a", the user types "b", and UpdateSource writes "b", so
            // the strings differ and the popup shows. If Settings still holds "a" afterwards, the
            // else branch runs instead.
            if (oldValue != Settings.AccessPointName)
            {
                Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.AccessPointNameUpdated);
            }
            else
            {
                // Re-reads Settings.AccessPointName into the combo box, so the box shows the
                // stored value again rather than the unapplied text.
                AccessPointNameBindingExpression.UpdateTarget();
            }
        }

        private void ActivatePin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void ChangePin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enabled only when Services is set and the SIM reports its PIN as enabled. Setting
            // Handled stops the CanExecute query from routing further.
            e.CanExecute = Services != null && Services.DongleService.SimService.SimHelper.SimContext.IsPinEnabled;
            e.Handled = true;
        }

        private void EnterPin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void ActivatePin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ActivatePin();
            e.Handled = true;
        }

        private void ChangePin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            ChangePin();
            e.Handled = true;
        }

        private void EnterPin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The EnterPinResult is discarded here. Only the SIM helper's own handling of the
            // prompt matters.
            Services.DongleService.SimService.SimHelper.EnterPinIfNeeded();
            e.Handled = true;
        }

        /// <summary>
        /// Toggles whether the SIM asks for a PIN, using a PIN obtained through GetPassword. A null
        /// or empty password, such as from a cancelled dialog, ends the call with no message.
        /// </summary>
        private void ActivatePin()
        {
            var simHelper = Services.DongleService.SimService.SimHelper;
            var password = GetPassword();

            if (string.IsNullOrEmpty(password))
            {
                return;
            }

            // Inverts the current state. A SIM with the PIN enabled gets SetPinActivation(false,
            // ...).
            var activate = !simHelper.SimContext.IsPinEnabled;
            var success = simHelper.SetPinActivation(activate, password);

            if (!success)
            {
                // Picks the message that matches the attempted direction, so a failed deactivation
                // reports deactivating.
                string pinMessage = activate ? SimErrorMessages.PinActivating : SimErrorMessages.PinDeactivating;

                Warn(WindowIdentifiers.Pin, pinMessage);
            }
        }

        /// <summary>
        /// Reads the PIN state first, because it decides both the dialog's rules and whether
        /// UnlockPin or ChangePin is called.
        /// </summary>
        private void ChangePin()
        {
            ISimHelper simHelper = Services.DongleService.SimService.SimHelper;
            PinInfo pinInfo = simHelper.GetPinState();
            string oldPass = null;
            string newPass = null;
            bool isRememberPasswordVisible = PasswordSettings.Default.CanRememberPin;
            bool shouldRemeberPassword = false;

            // The out values are assigned inside the lambda and read right after this call, so the
            // code relies on InvokeInUI having run the lambda by then.
            TaskManager.InvokeInUI(() =>
             {
                 this.ShowModificationPasswordWindow(pinInfo, isRememberPasswordVisible, out shouldRemeberPassword, out oldPass, out newPass);
             });
            // A null old password means the dialog was cancelled, and nothing is sent to the SIM.
            if (oldPass == null)
            {
                return;
            }

            // In the PUK state the old password field holds the PUK, and UnlockPin sets the new
            // PIN.
            var isPukState = pinInfo.State == SimLockState.Puk;
            var sucess = isPukState
                             ? simHelper.UnlockPin(oldPass, newPass)
                             : simHelper.ChangePin(oldPass, newPass);
            if (sucess)
            {
                // On success the new PIN is saved under the SIM's ICCID, or any saved PIN is
                // deleted, so a saved code never outlives a change.
                if (shouldRemeberPassword)
                {
                    PinHandler.Save(simHelper.CurrentInfo.Iccid, newPass);
                }
                else
                {
                    PinHandler.DeleteSavedPinCode();
                }
            }
            else
            {
                string pinMessage = isPukState ? SimErrorMessages.PinUnlock : SimErrorMessages.PinChange;

                Warn(WindowIdentifiers.Pin, pinMessage);
            }
        }

        /// <summary>
        /// Returns null if no PIN was entered. It returns the PIN given by EnterPinIfNeeded when
        /// there is one, and otherwise asks the user in a dialog on the UI thread.
        /// </summary>
        private string GetPassword()
        {
            EnterPinResult pinResult = Services.DongleService.SimService.SimHelper.EnterPinIfNeeded();

            if (!pinResult.IsEntred)
            {
                return null;
            }

            if (!string.IsNullOrEmpty(pinResult.PinCode))
            {
                return pinResult.PinCode;
            }
            else
            {
                string resultPass = TaskManager.InvokeInUI<string>(() =>
                {
                    return this.ShowPasswordWindow(pinResult.Info);
                });
                return resultPass;
            }
        }

        /// <summary>
        /// Uses the PIN rules for input. It returns null when the modal dialog is not confirmed.
        /// </summary>
        private string ShowPasswordWindow(PinInfo pinInfo)
        {
            IPasswordWindow window = Factory.Instance.WindowsFactory.CreatePasswordWindow();
            window.DongleService = Services.DongleService;
            window.PasswordInfo = pinInfo;
            window.PasswordRules = PasswordSettings.Default.PinRules;

            return ShowModalChild(window) ? window.Password : null;
        }

        private void ShowModificationPasswordWindow(PinInfo pinInfo, bool canRememberPassword, out bool shouldRememberPassword, out string oldPass, out string newPass)
        {
            IPasswordModificationWindow window = Factory.Instance.WindowsFactory.CreatePasswordModificationWindow();
            window.DongleService = Services.DongleService;
            window.PasswordInfo = pinInfo;
            window.CanRememberAnswer = canRememberPassword;

            // The old password field takes PUK rules in the PUK state and PIN rules otherwise. The
            // new password always follows PIN rules.
            if (pinInfo.State == SimLockState.Puk)
            {
                window.OldPasswordRules = PasswordSettings.Default.PukRules;
            }
            else
            {
                window.OldPasswordRules = PasswordSettings.Default.PinRules;
            }

            window.NewPasswordRules = PasswordSettings.Default.PinRules;

            if (ShowModalChild(window))
            {
                oldPass = window.OldPassword;
                newPass = window.NewPassword;

                // Reads CanRememberAnswer back from the window, so RememberAnswer counts only
                // while the window still allows remembering.
                if (window.CanRememberAnswer)
                {
                    shouldRememberPassword = window.RememberAnswer;
                }
                else
                {
                    shouldRememberPassword = false;
                }
            }
            else
            {
                // On cancel every out value is null or false, which ChangePin reads as an abort.
                oldPass = null;
                newPass = null;
                shouldRememberPassword = false;
            }
        }
    }
}
