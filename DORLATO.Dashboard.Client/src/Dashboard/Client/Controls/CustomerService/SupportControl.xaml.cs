/*
 * Backs a WPF support panel that lists modem devices and interactive ports and lets the user
 * commit port choices and a phone number. Device lists are read from a ports helper when the
 * control is built, whenever Services is replaced, and each time a drop-down opens. The three
 * binding expressions are captured once in the constructor. The click and command handlers then
 * use them to push edited values to their sources, or pull a cleared phone number back to the
 * screen, only on an explicit action. Resetting the number asks the MSISDN service to clear it,
 * then shows a popup chosen from the service's retrieval state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Client.Common;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Resources.Client;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.Controls.CustomerService
{
    /// <summary>
    /// Logique d'interaction pour SupportControl.xaml
    /// </summary>
    public partial class SupportControl : UserControl
    {
        #region Dependency properties

        /// <summary>
        /// Holds the modem names last read from PortsHelper; stays null when no helper could be
        /// created.
        /// </summary>
        public static readonly DependencyProperty ModemDevicesProperty = DependencyProperty.Register(
            "ModemDevices", typeof(IList<string>), typeof(SupportControl), new UIPropertyMetadata(null));

        public static readonly DependencyProperty InteractivePortsDevicesProperty = DependencyProperty.Register(
            "InteractivePortsDevices", typeof(IList<string>), typeof(SupportControl), new UIPropertyMetadata(null));

        /// <summary>
        /// ServicesChanged is attached here, so each new Services value, null included, re-reads
        /// both device lists.
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register(
            "Services", typeof(IServices), typeof(SupportControl), new UIPropertyMetadata(null, ServicesChanged));

        public static readonly DependencyProperty SettingsProperty = DependencyProperty.Register(
            "Settings", typeof(UserSettings), typeof(SupportControl), new UIPropertyMetadata(null));

        #endregion

        #region Binding expressions

        /// <summary>
        /// Kept so handlers can call UpdateSource or UpdateTarget on demand; these stay null if the
        /// element has no binding on that property.
        /// </summary>
        public System.Windows.Data.BindingExpression ModemPortBindingExpression { get; private set; }
        public System.Windows.Data.BindingExpression PhoneNumberBindingExpression { get; private set; }
        public System.Windows.Data.BindingExpression AppPortBindingExpression { get; private set; }

        #endregion

        #region Properties

        public IPortsHelper PortsHelper { get; set; }

        protected ValidationRule PhoneNumberRule { get; private set; }

        public IList<string> ModemDevices
        {
            get { return (IList<string>)GetValue(ModemDevicesProperty); }
            set { SetValue(ModemDevicesProperty, value); }
        }

        public IList<string> InteractivePortsDevices
        {
            get { return (IList<string>)GetValue(InteractivePortsDevicesProperty); }
            set { SetValue(InteractivePortsDevicesProperty, value); }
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

        #endregion

        public SupportControl()
        {
            InitializeComponent();

            // Must run after InitializeComponent, since the named elements and their XAML bindings
            // exist only from that point.
            PhoneNumberBindingExpression = phoneNumberText.GetBindingExpression(TextBox.TextProperty);
            ModemPortBindingExpression = modemDescription.GetBindingExpression(ComboBox.TextProperty);
            AppPortBindingExpression = interactivePort.GetBindingExpression(ComboBox.TextProperty);
            // The rule is taken from the control's resources so the apply command can validate the
            // raw text before anything is written to the source.
            PhoneNumberRule = (ValidationRule)Resources["phoneNumberRule"];

            // Without factory helpers, PortsHelper stays null and every list update below becomes
            // a no-op.
            if (Factory.Instance.Helpers != null)
            {
                PortsHelper = Factory.Instance.Helpers.CreatePortsHelper();
                UpdateDevicesLists();
            }
        }

        private static void ServicesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (SupportControl)sender;
            control.UpdateDevicesLists();
        }

        #region User Interface event handling

        /// <summary>
        /// Re-reading on open picks up devices attached after the control loaded.
        /// </summary>
        private void modemDescription_DropDownOpened(object sender, EventArgs e)
        {
            UpdateModemDevices();
        }

        private void interactivePort_DropDownOpened(object sender, EventArgs e)
        {
            UpdateInteractivePortsDevices();
        }

        /// <summary>
        /// Both combo texts reach their sources only here, together, so browsing the lists changes
        /// no setting until this button is pressed.
        /// </summary>
        private void SetComPorts_Click(object sender, RoutedEventArgs e)
        {
            ModemPortBindingExpression.UpdateSource();
            AppPortBindingExpression.UpdateSource();
        }

        #endregion

        /// <summary>
        /// With no helper, the previous list is kept rather than cleared.
        /// </summary>
        private void UpdateModemDevices()
        {
            if (PortsHelper != null)
            {
                ModemDevices = PortsHelper.GetModemDevices();
            }
        }

        private void UpdateInteractivePortsDevices()
        {
            if (PortsHelper != null)
            {
                InteractivePortsDevices = PortsHelper.GetInteractivePorts();
            }
        }

        private void UpdateDevicesLists()
        {
            UpdateModemDevices();
            UpdateInteractivePortsDevices();
        }

        #region Commands

        private void ReinitPhoneNumber_Click(object sender, RoutedEventArgs e)
        {
            if (Services.DongleService == null)
            {
                return;
            }

            var service = Services.DongleService.SimService.MsisdnService;
            // Clearing with null and 0, then UpdateTarget, shows the emptied number in the text
            // box.
            service.UpdatePhoneNumber(null, 0);
            PhoneNumberBindingExpression.UpdateTarget();

            // RetrievalState is read after the update, so the message reflects the state the reset
            // produced.
            var message = GetReinitMessage(service.RetrievalState);
            Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, message);
        }

        /// <summary>
        /// For example, MsisdnOperatorUnknown maps to the unknown-operator text; every unlisted
        /// state falls through to PhoneNumberDemanded.
        /// </summary>
        private string GetReinitMessage(MsisdnRetrievalState state)
        {
            switch (state)
            {
                case MsisdnRetrievalState.MsisdnNotAllowedAbroad:
                    return GlobalResources.PhoneNumberNotAllowedAbroad;
                case MsisdnRetrievalState.MsisdnOperatorUnknown:
                    return GlobalResources.PhoneNumberNotAllowedUnknownOperator;
            }
            return GlobalResources.PhoneNumberDemanded;
        }

        /// <summary>
        /// Uses the current thread culture; if Services or the rule is null, CanExecute keeps its
        /// default false and the command stays disabled.
        /// </summary>
        private void ApplyPhoneNumber_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (Services != null && PhoneNumberRule != null)
            {
                var result = PhoneNumberRule.Validate(phoneNumberText.Text, Thread.CurrentThread.CurrentCulture);
                e.CanExecute = result.IsValid;
            }
        }

        private void ApplyPhoneNumber_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PhoneNumberBindingExpression.UpdateSource();
            // A missing current repository is skipped, but the number has already been pushed and
            // the confirmation still shows.
            var repository = Services.DongleService.SimService.SimRepositoriesService.Current;
            if (repository != null)
            {
                repository.IsCorpNumber = false;
            }

            Root.NotificationHandler.PopupMessage(WindowIdentifiers.DefaultPopup, GlobalResources.PhoneNumberUpdated);
        }

        #endregion
    }
}
