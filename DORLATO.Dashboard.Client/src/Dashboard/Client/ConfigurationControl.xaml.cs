/*
 * Backs a settings screen. XAML binds to dependency properties, and each property's change
 * callback pushes the new value to the live services when they exist and writes it to the
 * application settings, saving only when the stored value differs. Assigning Services unhooks the
 * old services' events, reloads every setting into the properties with IsLoadingSettings raised,
 * and then hooks the new services' events and refreshes the autorun state and the simulated
 * device. Buttons and commands commit staged binding values, run PIN, access technology and remote
 * assistance work on background tasks through TaskManager, and report through the root's
 * notification handler. APN events from the SIM and RAS services either adopt a proposed APN,
 * keeping the previous one as backup, or roll back to that backup or to a fallback name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DORLATO.DashBoard.Client;
using Interop = DORLATO.DashBoard.Interop;
using System.Windows.Input;
using Helper = DORLATO.DashBoard.Service.Helper;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.Exceptions;
using DORLATO.DashBoard.Core.EventArguments;
using DORLATO.DashBoard.Core.Interfaces;
using System.Diagnostics.CodeAnalysis;


namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour ConfigurationControl.xaml
    /// </summary>
    public partial class ConfigurationControl : TSUserControl
    {
        #region Private fields

        /// <summary>
        /// Counter for the ids of simulated devices. UpdateComPorts post-increments it, so each
        /// device it builds gets a new id: 0 on the first call, then 1, and so on.
        /// </summary>
        private uint _simulatedDeviceId;

        #endregion

        #region Dependency properties

        /// <summary>
        /// Applications systèmes à notre portée
        /// </summary>
        public static readonly DependencyProperty SystemLinksProperty = DependencyProperty.Register("SystemLinks", typeof(ApplicationLink[]), typeof(ConfigurationControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Filled by InitializeSystemLinks in the constructor. SystemLink_Executed reads the Link
        /// of the selected entry.
        /// </summary>
        public ApplicationLink[] SystemLinks
        {
            get { return (ApplicationLink[])this.GetValue(ConfigurationControl.SystemLinksProperty); }
            set { this.SetValue(ConfigurationControl.SystemLinksProperty, value); }
        }
        /// <summary>
        /// Lien de l'application système en cours de saisie par l'utilisateur
        /// </summary>
        public static readonly DependencyProperty TextSystemLinkProperty = DependencyProperty.Register("TextSystemLink", typeof(string), typeof(ConfigurationControl), new UIPropertyMetadata(null));
        /// <summary>
        /// Used by SystemLink_Executed only when no list entry is selected. SystemLink_CanExecute
        /// requires it to hold at least one non-blank character.
        /// </summary>
        public string TextSystemLink
        {
            get { return (string)this.GetValue(ConfigurationControl.TextSystemLinkProperty); }
            set { this.SetValue(ConfigurationControl.TextSystemLinkProperty, value); }
        }
        /// <summary>
        /// Application système sélectionnée dans la liste de choix
        /// </summary>
        public static readonly DependencyProperty SelectedSystemLinkProperty = DependencyProperty.Register("SelectedSystemLink", typeof(ApplicationLink), typeof(ConfigurationControl), new UIPropertyMetadata(null));
        /// <summary>
        /// When not null, this entry takes priority over TextSystemLink.
        /// </summary>
        public ApplicationLink SelectedSystemLink
        {
            get { return (ApplicationLink)this.GetValue(ConfigurationControl.SelectedSystemLinkProperty); }
            set { this.SetValue(ConfigurationControl.SelectedSystemLinkProperty, value); }
        }
        /// <summary>
        /// Use of a simulated device
        /// </summary>
        public static readonly DependencyProperty IsSimulatedDeviceProperty = DependencyProperty.Register("IsSimulatedDevice", typeof(bool), typeof(ConfigurationControl), new UIPropertyMetadata(false));
        /// <summary>
        /// Has no change callback. It is loaded by LoadSettings and saved only by
        /// UpdateComPortsSettings. When false, UpdateComPorts blanks the modem description and
        /// interactive port. When true at load, CheckAdvancedConfiguration reveals the advanced
        /// panel.
        /// </summary>
        public bool IsSimulatedDevice
        {
            get { return (bool)this.GetValue(ConfigurationControl.IsSimulatedDeviceProperty); }
            set { this.SetValue(ConfigurationControl.IsSimulatedDeviceProperty, value); }
        }
        /// <summary>
        /// List of the available devices
        /// </summary>
        public static readonly DependencyProperty DevicesProperty = DependencyProperty.Register("Devices", typeof(IList<string>), typeof(ConfigurationControl), new UIPropertyMetadata(default(IList<string>)));
        /// <summary>
        /// Replaced as a whole by UpdateDevices with the list from RasService.GetDevices, at load
        /// and each time the modem drop-down opens. It stays at its previous value while Services
        /// is null.
        /// </summary>
        public IList<string> Devices
        {
            get { return (IList<string>)this.GetValue(ConfigurationControl.DevicesProperty); }
            set { this.SetValue(ConfigurationControl.DevicesProperty, value); }
        }
        /// <summary>
        /// Modem description
        /// </summary>
        public static readonly DependencyProperty ModemDescriptionProperty = DependencyProperty.Register("ModemDescription", typeof(string), typeof(ConfigurationControl), new UIPropertyMetadata(default(string)));
        /// <summary>
        /// The wrapper is named ModeDescription while the registered property is ModemDescription;
        /// the code in this class uses the wrapper. UpdateComPorts uses the value as the simulated
        /// modem's Id, Description and RegValue.
        /// </summary>
        public string ModeDescription
        {
            get { return (string)this.GetValue(ConfigurationControl.ModemDescriptionProperty); }
            set { this.SetValue(ConfigurationControl.ModemDescriptionProperty, value); }
        }
        /// <summary>
        /// Access point name
        /// </summary>
        public static readonly DependencyProperty AccessPointNameProperty = DependencyProperty.Register("AccessPointName", typeof(string), typeof(ConfigurationControl), new UIPropertyMetadata(null, new PropertyChangedCallback(AccesPointNameChanged)));
        /// <summary>
        /// Every change of this property, including the one made by LoadSettings and the one made
        /// by ChangeApn, runs SetAccesPointName through AccesPointNameChanged.
        /// </summary>
        public string AccessPointName
        {
            get { return (string)this.GetValue(ConfigurationControl.AccessPointNameProperty); }
            set { this.SetValue(ConfigurationControl.AccessPointNameProperty, value); }
        }
        /// <summary>
        /// Access technology
        /// </summary>
        public static readonly DependencyProperty AccessTechnologyProperty = DependencyProperty.Register("AccessTechnology", typeof(AccessTechnologyChoice), typeof(ConfigurationControl), new UIPropertyMetadata(default(AccessTechnologyChoice), new PropertyChangedCallback(AccessTechnologyChanged)));
        /// <summary>
        /// Changes go through SetAccessTechnology. That method applies the value to the SIM context
        /// on a background task and stores it in the settings right away.
        /// </summary>
        public AccessTechnologyChoice AccessTechnology
        {
            get { return (AccessTechnologyChoice)GetValue(AccessTechnologyProperty); }
            set { SetValue(AccessTechnologyProperty, value); }
        }
        /// <summary>
        /// Interactive port
        /// </summary>
        public static readonly DependencyProperty InteractivePortProperty = DependencyProperty.Register("InteractivePort", typeof(string), typeof(ConfigurationControl), new UIPropertyMetadata(null, new PropertyChangedCallback(ComPortsChanged)));
        /// <summary>
        /// Used as the simulated COM port's Id and RegValue in UpdateComPorts, and saved together
        /// with the modem description by UpdateComPortsSettings.
        /// </summary>
        public string InteractivePort
        {
            get { return (string)this.GetValue(ConfigurationControl.InteractivePortProperty); }
            set { this.SetValue(ConfigurationControl.InteractivePortProperty, value); }
        }
        /// <summary>
        /// Services
        /// </summary>
        public static readonly DependencyProperty ServicesProperty = DependencyProperty.Register("Services", typeof(IServices), typeof(ConfigurationControl), new UIPropertyMetadata(null, new PropertyChangedCallback(ServicesChanged)));
        /// <summary>
        /// Setting this runs ServicesChanged. Most handlers check it for null.
        /// SetRunAtWindowsStart, GetRunAtWindowsStart, UpdateComPorts, the PIN methods and the
        /// remote assistance methods dereference it directly, so they need it to be set first.
        /// </summary>
        public IServices Services
        {
            get { return (IServices)GetValue(ConfigurationControl.ServicesProperty); }
            set { this.SetValue(ConfigurationControl.ServicesProperty, value); }
        }

        /// <summary>
        /// True only while LoadSettings runs. SetAccessTechnology captures it before going to a
        /// background task. AllowsAbroadConnectionsChanged skips its confirmation question while it
        /// is true.
        /// </summary>
        protected bool IsLoadingSettings { get; set; }
        /// <summary>
        /// Gestion de la fonction CS
        /// </summary>
        public static readonly DependencyProperty ConnectionSwitcherModeProperty = DependencyProperty.Register("ConnectionSwitcherMode", typeof(SwitcherMode), typeof(ConfigurationControl), new UIPropertyMetadata(default(SwitcherMode), new PropertyChangedCallback(CSEnabledChanged)));

        /// <summary>
        /// Mirrored into Services.ConnectionSwitcher.Mode when both exist, and stored in the
        /// settings in every case.
        /// </summary>
        public SwitcherMode ConnectionSwitcherMode
        {
            get { return (SwitcherMode)this.GetValue(ConfigurationControl.ConnectionSwitcherModeProperty); }
            set { this.SetValue(ConfigurationControl.ConnectionSwitcherModeProperty, value); }
        }
        /// <summary>
        /// Lancement de l'application au démarrage de Windows
        /// </summary>
        public static readonly DependencyProperty RunAtWindowsStartProperty = DependencyProperty.Register("RunAtWindowsStart", typeof(bool), typeof(ConfigurationControl), new UIPropertyMetadata(false, new PropertyChangedCallback(RunAtWindowsStartChanged)));
        /// <summary>
        /// Not stored in the settings. ServicesChanged reads it back from ProcessHelper.IsAutoRun,
        /// and every change writes the autorun entry through ProcessHelper.AutoRun.
        /// </summary>
        public bool RunAtWindowsStart
        {
            get { return (bool)this.GetValue(ConfigurationControl.RunAtWindowsStartProperty); }
            set { this.SetValue(ConfigurationControl.RunAtWindowsStartProperty, value); }
        }
        /// <summary>
        /// Autorise l'envoi de rapports de connexion
        /// </summary>
        public static readonly DependencyProperty SendReportsProperty = DependencyProperty.Register("SendReports", typeof(bool), typeof(ConfigurationControl), new UIPropertyMetadata(false, new PropertyChangedCallback(SendReportsChanged)));

        /// <summary>
        /// A change starts or stops the reports service when Services is set, then stores the flag.
        /// </summary>
        public bool SendReports
        {
            get { return (bool)this.GetValue(ConfigurationControl.SendReportsProperty); }
            set { this.SetValue(ConfigurationControl.SendReportsProperty, value); }
        }
        /// <summary>
        /// Mise à jour automatique 
        /// </summary>
        public static readonly DependencyProperty AutoUpdateProperty = DependencyProperty.Register("AutoUpdate", typeof(bool), typeof(ConfigurationControl), new UIPropertyMetadata(true, new PropertyChangedCallback(AutoUpdateChanged)));
        /// <summary>
        /// Defaults to true; a change is only stored in the settings.
        /// </summary>
        public bool AutoUpdate
        {
            get { return (bool)this.GetValue(ConfigurationControl.AutoUpdateProperty); }
            set { this.SetValue(ConfigurationControl.AutoUpdateProperty, value); }
        }


        /// <summary>
        /// Answer to the automatic APN selection, which is yes or no or nothing
        /// </summary>
        public static readonly DependencyProperty BupSelectionAnswerProperty = DependencyProperty.Register("BupSelectionAnswer", typeof(bool?), typeof(ConfigurationControl), new UIPropertyMetadata(null, new PropertyChangedCallback(BupSelectionAnswerChanged)));
        /// <summary>
        /// Null means GoAutomaticApn asks the user each time a new APN is proposed. True or false
        /// is used as a standing answer with no question. BupAnswerDelete_Click sets it back to
        /// null.
        /// </summary>
        public bool? BupSelectionAnswer
        {
            get { return (bool?)GetValue(BupSelectionAnswerProperty); }
            set { SetValue(BupSelectionAnswerProperty, value); }
        }

        /// <summary>
        /// Visibility of the advanced configuration
        /// </summary>
        public static readonly DependencyProperty AdvancedConfigurationProperty = DependencyProperty.Register("AdvancedConfiguration", typeof(Visibility), typeof(ConfigurationControl), new UIPropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Starts collapsed, and this class only ever sets it to Visible. That happens through the
        /// AdvancedConfiguration command, through a simulated device found at load, or through a
        /// current repository with a non-corporate phone number.
        /// </summary>
        public Visibility AdvancedConfiguration
        {
            get { return (Visibility)GetValue(ConfigurationControl.AdvancedConfigurationProperty); }
            set { SetValue(ConfigurationControl.AdvancedConfigurationProperty, value); }
        }
        /// <summary>
        /// Auhorizes connections from abroad
        /// </summary>
        public static readonly DependencyProperty AllowsAbroadConnectionsProperty = DependencyProperty.Register("AllowsAbroadConnections", typeof(bool), typeof(ConfigurationControl), new UIPropertyMetadata(false, new PropertyChangedCallback(AllowsAbroadConnectionsChanged)));
        /// <summary>
        /// Switching this on through a user edit asks for confirmation first; see
        /// AllowsAbroadConnectionsChanged.
        /// </summary>
        public bool AllowsAbroadConnections
        {
            get { return (bool)GetValue(ConfigurationControl.AllowsAbroadConnectionsProperty); }
            set { SetValue(ConfigurationControl.AllowsAbroadConnectionsProperty, value); }
        }
        /// <summary>
        /// Authorise transparency on Windows
        /// </summary>
        public static readonly DependencyProperty AllowsWindowsTransparencyProperty = DependencyProperty.Register("AllowsWindowsTransparency", typeof(bool), typeof(ConfigurationControl), new UIPropertyMetadata(true, new PropertyChangedCallback(AllowsTransparencyChanged)));
        /// <summary>
        /// A change is only stored in the settings; the default is true.
        /// </summary>
        public bool AllowsWindowsTransparency
        {
            get { return (bool)GetValue(ConfigurationControl.AllowsWindowsTransparencyProperty); }
            set { SetValue(ConfigurationControl.AllowsWindowsTransparencyProperty, value); }
        }
        /// <summary>
        /// Automatically save drafts
        /// </summary>
        public static readonly DependencyProperty AutoSaveDraftsProperty = DependencyProperty.Register("AutoSaveDrafts", typeof(bool), typeof(ConfigurationControl), new UIPropertyMetadata(false, new PropertyChangedCallback(AutoSaveDraftsChanged)));
        /// <summary>
        /// A change is only stored in the settings; the default is false.
        /// </summary>
        public bool AutoSaveDrafts
        {
            get { return (bool)GetValue(ConfigurationControl.AutoSaveDraftsProperty); }
            set { SetValue(ConfigurationControl.AutoSaveDraftsProperty, value); }
        }

        #endregion

        #region Validation rules

        /// <summary>
        /// Validation rule for the phone number
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1080:ReferenceFieldsShouldNotBeNull", Justification="This is a XAML pointer")]
        protected ValidationRule PhoneNumberRule { get; private set; }


        #endregion

        #region Binding expression

        /// <summary>
        /// Binding expression on Access Point Name
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1080:ReferenceFieldsShouldNotBeNull", Justification="This is a XAML pointer")]
        public BindingExpression AccessPointNameBindingExpression { get; private set; }
        /// <summary>
        /// Binding expression on Phone number
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1080:ReferenceFieldsShouldNotBeNull", Justification="This is a XAML pointer")]
        public BindingExpression PhoneNumberBindingExpression { get; private set; }

        /// <summary>
        /// Binding expression on Modem port
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1080:ReferenceFieldsShouldNotBeNull", Justification="This is a XAML pointer")]
        public BindingExpression ModemPortBindingExpression { get; private set; }
        /// <summary>
        /// Binding expression on Application port
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1080:ReferenceFieldsShouldNotBeNull", Justification="This is a XAML pointer")]
        public BindingExpression AppPortBindingExpression { get; private set; }
        /// <summary>
        /// Binding expression on Access technology
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1080:ReferenceFieldsShouldNotBeNull", Justification="This is a XAML pointer")]
        public BindingExpression AccessTechnologyBindingExpression { get; private set; }
        /// <summary>
        /// Binding expression on Abroad connections
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1080:ReferenceFieldsShouldNotBeNull", Justification="This is a XAML pointer")]
        public BindingExpression AllowsAbroadConnectionsBindingExpression { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the system link list before InitializeComponent, so the list is already set when
        /// the XAML loads. It then caches the binding expressions of the named controls and the
        /// phone number rule from the control's resources.
        /// </summary>
        public ConfigurationControl()
        {
            this.InitializeSystemLinks();
            this.InitializeComponent();
            
            // These cached expressions let the handlers call UpdateSource to commit what the user
            // typed, and UpdateTarget to refresh a control after code changes its property. An
            // expression is null if the control has no binding on that property.
            this.AccessPointNameBindingExpression = this.apnText.GetBindingExpression(ComboBox.TextProperty);
            this.PhoneNumberBindingExpression = this.phoneNumberText.GetBindingExpression(TextBox.TextProperty);
            this.ModemPortBindingExpression = this.modemDescription.GetBindingExpression(ComboBox.TextProperty);
            this.AppPortBindingExpression = this.interactivePort.GetBindingExpression(TextBox.TextProperty);
            this.AccessTechnologyBindingExpression = this.accessTechnologyControl.GetBindingExpression(ComboBox.SelectedItemProperty);
            this.AllowsAbroadConnectionsBindingExpression = this.allowsAbroadConnectionsCheckbox.GetBindingExpression(CheckBox.IsCheckedProperty);
            // ApplyPhoneNumber_CanExecute checks this rule for null before using it.
            this.PhoneNumberRule = (ValidationRule)this.Resources["phoneNumberRule"];
        }

        #endregion

        #region Services event

        /// <summary>
        /// Services changed : events subscription and settings loading
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ServicesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // By the time this callback runs, Services already returns the new value. The
            // callbacks fired by LoadSettings below therefore reach the new services, but before
            // their events are hooked.
            ConfigurationControl control = (ConfigurationControl)sender;
            // Detaching from the previous services stops their events from calling into this
            // control after the swap.
            if (e.OldValue != null)
            {
                control.RemoveEvents((IServices)e.OldValue);
            }

            // Runs even when the new value is null. With Services null, the callbacks fired by the
            // load skip every service call and only compare against and store the settings.
            control.LoadSettings();

            if (e.NewValue != null)
            {
                // Hooked only after loading, so no service event is handled while the properties
                // are being restored.
                control.AddEvents((IServices)e.NewValue);
                // The assignment fires RunAtWindowsStartChanged when the value read back differs
                // from the current one. That callback writes the same autorun state back through
                // ProcessHelper.AutoRun.
                control.RunAtWindowsStart = control.GetRunAtWindowsStart();
                // Hands a simulated device to DevicesService even when IsSimulatedDevice is false;
                // in that case the modem and port strings are empty.
                control.UpdateComPorts();
            }
        }

        /// <summary>
        /// Tries to add events from the services
        /// </summary>
        /// <param name="services">services</param>
        private void AddEvents(IServices services)
        {
            // Four subscriptions. RemoveEvents must detach the same four handlers; otherwise the
            // services keep calling this control after it is replaced.
            services.Connection3GService.SimService.ApnProposed += new EventHandler<ApnProposedEventArgs>(ApnUpdaterService_ApnProposed);
            services.Connection3GService.SimService.SimRepositoriesService.CurrentRepositoryChanged += new EventHandler(SimRepositoriesService_CurrentRepositoryChanged);
            services.Connection3GService.SimService.SimHelper.IsImsiReady += new EventHandler(SimHelper_IsImsiReady);
            services.Connection3GService.RasService.ErrorOccured += new EventHandler<ElementEventArgs<RasException>>(RasService_ErrorOccured);
        }

        /// <summary>
        /// Tries to remove events from the services
        /// </summary>
        /// <param name="services">Services</param>
        private void RemoveEvents(IServices services)
        {
            // Removing with a method group matches the delegates added in AddEvents, because
            // delegate equality compares target and method.
            services.Connection3GService.SimService.ApnProposed -= ApnUpdaterService_ApnProposed;
            services.Connection3GService.SimService.SimRepositoriesService.CurrentRepositoryChanged -= SimRepositoriesService_CurrentRepositoryChanged;
            services.Connection3GService.SimService.SimHelper.IsImsiReady -= SimHelper_IsImsiReady;
            services.Connection3GService.RasService.ErrorOccured -= RasService_ErrorOccured;
        }

        #endregion

        #region Load and Save parameters

        /// <summary>
        /// Chargement des paramètres 
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Raised before any assignment, so the callbacks fired below can tell a load from
                // a user edit. The finally block lowers it even if a setter throws.
                this.IsLoadingSettings = true;

                // A callback only fires when the loaded value differs from the current property
                // value. Each callback then stores the value only when it differs from the
                // settings, so a plain load does not save anything.
                this.ConnectionSwitcherMode = Properties.Settings.Default.ConnectionSwitcherMode;

                // Reaches SetAccesPointName with a null backup. Because the setting already holds
                // this value, the stored backup and user id are left untouched.
                this.AccessPointName = Properties.Settings.Default.AccessPointName;
                this.SendReports = Properties.Settings.Default.SendReports;
                this.AutoUpdate = Properties.Settings.Default.AutoUpdate;
                this.AllowsAbroadConnections = Properties.Settings.Default.AllowsAbroadConnections;
                this.AccessTechnology = Properties.Settings.Default.AccessTechnologyChoice;
                this.BupSelectionAnswer = Properties.Settings.Default.BupSelectionAnswer;
                // Does nothing while Services is null.
                this.UpdateDevices();
                this.IsSimulatedDevice = Properties.Settings.Default.IsSimulatedDevice;
                this.InteractivePort = Properties.Settings.Default.SimulatedInteractivePort;
                this.ModeDescription = Properties.Settings.Default.SimulatedModemDescription;
                this.AllowsWindowsTransparency = Properties.Settings.Default.AllowsTransparency;
                this.AutoSaveDrafts = Properties.Settings.Default.AutoSaveDrafts;

                // Must follow the IsSimulatedDevice assignment, since it reads that property.
                this.CheckAdvancedConfiguration();
            }
            finally
            {
                this.IsLoadingSettings = false;
            }
        }

        #endregion

        #region On parameters changed

        /// <summary>
        /// Gestion de la fonction CS
        /// </summary>
        private static void CSEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the new mode to SetConnectionSwitcherEnabled.
            ConfigurationControl control = (ConfigurationControl)sender;
            control.SetConnectionSwitcherEnabled((SwitcherMode)e.NewValue);
        }

        /// <summary>
        /// Access Technology property changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AccessTechnologyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as ConfigurationControl).SetAccessTechnology((AccessTechnologyChoice)e.NewValue);
        }

        /// <summary>
        /// Every change goes through SetAccesPointName with a null backup and the silent flag set.
        /// When ChangeApn has already stored the APN with its own backup, the setting equals the
        /// new value at this point. For example, ChangeApn("b", "a", false) stores "b" with backup
        /// "a"; the property change that follows sees "b" already stored and leaves backup "a" in
        /// place.
        /// </summary>
        private static void AccesPointNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            control.SetAccesPointName((string)e.NewValue, null, true);
        }

        /// <summary>
        /// Changement d'attribution des ports COM de l'application (Modem / Clavier / Interactif)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ComPortsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
        }
 
        /// <summary>
        /// Gestion du démarrage de l'application au démarrage de WIndows
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void RunAtWindowsStartChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            // Writes the autorun entry through ProcessHelper on every change, including the reset
            // in ResetParams_Click.
            control.SetRunAtWindowsStart((bool)e.NewValue);
        }        

        /// <summary>
        /// Gestion de l'envoi des statistiques
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void SendReportsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            // Forwards the value to the instance method of the same name, which starts or stops
            // reports and stores the flag.
            control.SendReportsChanged((bool)e.NewValue);
        }

        private static void AutoUpdateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            // Forwards the value to the instance method, which only stores it.
            control.AutoUpdateChanged((bool)e.NewValue);
        }


        /// <summary>
        /// Gestion des connexions depuis l'étranger
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AllowsAbroadConnectionsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            // Forwards the value to the instance method, which may ask for confirmation before
            // storing it.
            control.AllowsAbroadConnectionsChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Changement réponse à la sélection automatique de l'APN
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void BupSelectionAnswerChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            // A nullable value: null clears the standing answer.
            control.SetBupSelectionAnswer((bool?)e.NewValue);
        }

        /// <summary>
        /// Autorise la transparence
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AllowsTransparencyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            // Forwards the value to the instance method, which only stores it.
            control.AllowsTransparencyChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Gestion de l'autorisation de sauvegarde auto des brouillons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void AutoSaveDraftsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ConfigurationControl control = (ConfigurationControl)sender;
            // Forwards the value to the instance method, which only stores it.
            control.AutoSaveDraftsChanged((bool)e.NewValue);
        }
        /// <summary>
        /// Connection switcher mode eenabling and disabling
        /// </summary>
        /// <param name="value">new value</param>
        private void SetConnectionSwitcherEnabled(SwitcherMode value)
        {
            // The live switcher is updated only when both Services and its ConnectionSwitcher
            // exist. The setting is written regardless, so the choice is kept until services
            // arrive.
            if (this.Services != null && this.Services.ConnectionSwitcher != null)
            {
                this.Services.ConnectionSwitcher.Mode = value;
            }

            // The comparison first avoids a Save when the value is unchanged, for example when
            // LoadSettings assigns the stored mode.
            if (Properties.Settings.Default.ConnectionSwitcherMode != value)
            {
                Properties.Settings.Default.ConnectionSwitcherMode = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Access Technology set
        /// </summary>
        /// <param name="value">new value</param>
        private void SetAccessTechnology(AccessTechnologyChoice value)
        {
            // Captured now on the calling thread because the background task runs later, by which
            // time LoadSettings may already have lowered the flag.
            bool isLoadingSettings = this.IsLoadingSettings;

            if (this.Services != null)
            {
                // The SIM context is updated on a background task. The settings below are written
                // immediately, without waiting for that task.
                TaskManager.ExecuteBackground(() => this.UpdateAccessTechnology(value, isLoadingSettings));
            }

            if (Properties.Settings.Default.AccessTechnologyChoice != value)
            {
                Properties.Settings.Default.AccessTechnologyChoice = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Method to change the apn value or just the interface
        /// </summary>
        /// <param name="value"></param>
        /// <param name="backup"></param>
        /// <param name="apnRollbackIsSilent"></param>
        private void SetAccesPointName(string value, string backup, bool apnRollbackIsSilent)
        {
            ISimHelper simHelper = null;

            // The live SIM context receives the APN on every call, even when the stored value is
            // already the same.
            if(this.Services != null)
            {
                simHelper = this.Services.Connection3GService.SimService.SimHelper;
                simHelper.SimContext.AccessPointNameToUse = value;
            }

            // The backup, silent flag and user id are written only when the APN itself changes.
            // Repeated calls with the same APN therefore keep the earlier backup.
            if (Properties.Settings.Default.AccessPointName != value)
            {
                Properties.Settings.Default.AccessPointName = value;
                Properties.Settings.Default.AccessPointNameBackup = backup;
                Properties.Settings.Default.ApnRollbackIsSilent = apnRollbackIsSilent;

                // must be set after simService.SimHelper because it can affect this value after ApnChanges
                if(simHelper != null)
                {
                    // Stores the SIM identity current at the time of the change.
                    // SimHelper_IsImsiReady later compares a fresh identity against it and rolls
                    // the APN back silently when the two differ.
                    Properties.Settings.Default.ApnUserId = simHelper.CurrentInfo.Identity;
                }

                Properties.Settings.Default.Save();

                // Traces every stored APN change with its backup, silent flag and the user id just
                // saved.
                string message = string.Format("Apn changes : value = {0} | backup = {1} | silent rollback = {2} | user = {3}", value, backup, apnRollbackIsSilent, Properties.Settings.Default.ApnUserId);
                TraceWriter.WriteLine(DiagnosticSwitches.Infos, message);
            }
        }

        /// <summary>
        /// Gestion du lancement de l'application au démarrage de Windows
        /// </summary>
        /// <param name="value"></param>
        private void SetRunAtWindowsStart(bool value)
        {
            // True registers the main assembly's location under the configured autorun name; false
            // passes null for that name. Services must be set.
            string aString = value ? App.MainAssembly.Location : null;
            this.Services.ProcessHelper.AutoRun(Properties.Settings.Default.AppAutoRunName, aString);
        }


        /// <summary>
        /// Get "autorun"
        /// </summary>
        /// <returns>is it in autorun ?</returns>
        private bool GetRunAtWindowsStart()
        {
            // Reads the autorun state under the same configured name that SetRunAtWindowsStart
            // writes. Called from ServicesChanged only when the new services are not null.
            return this.Services.ProcessHelper.IsAutoRun(Properties.Settings.Default.AppAutoRunName);                    
        }

        /// <summary>
        /// SendReports Property on configuration changed 
        /// </summary>
        /// <param name="value">New property</param>
        private void SendReportsChanged(bool value)
        {
            if (this.Services != null)
            {
                // True starts the reports service and false stops it. This runs for user edits and
                // for loads alike whenever the value changes.
                if (value)
                {
                    this.Services.ReportsService.Start();
                }
                else
                {
                    this.Services.ReportsService.Stop();
                }
            }

            if (Properties.Settings.Default.SendReports != value)
            {
                Properties.Settings.Default.SendReports = value;
                Properties.Settings.Default.Save();
            }
        }

        private void AutoUpdateChanged(bool value)
        {
            // Only stored; no service reacts to this value here.
            if(Properties.Settings.Default.AutoUpdate != value)
            {
                Properties.Settings.Default.AutoUpdate = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Gestion des connexions depuis l'étranger
        /// </summary>
        /// <param name="value"></param>
        private void AllowsAbroadConnectionsChanged(bool value)
        {
            // Only a switch to true made outside a load asks for confirmation. Switching off, or
            // any value set while loading, goes straight to the settings.
            if (this.IsLoadingSettings == false && value)
            {
                // On refusal, the property is reset to false. That nested assignment re-enters
                // this method with false, which skips the question and stores false if needed.
                // UpdateTarget then refreshes the checkbox, and the return skips storing true.
                if (this.Root.NotificationHandler.Ask(Properties.Resources.ConfirmAbroadActivation, true, true) == false)
                {
                    this.AllowsAbroadConnections = false;
                    this.AllowsAbroadConnectionsBindingExpression.UpdateTarget();
                    return;
                }
            }

            if (Properties.Settings.Default.AllowsAbroadConnections != value)
            {
                Properties.Settings.Default.AllowsAbroadConnections = value;
                Properties.Settings.Default.Save();

            }
        }

        /// <summary>
        /// Changement réponse à la sélection automatique de l'APN
        /// </summary>
        /// <param name="value"></param>
        private void SetBupSelectionAnswer(bool? value)
        {
            // The comparison is on nullable values, so clearing an answer (false to null) counts
            // as a change and saves null.
            if (Properties.Settings.Default.BupSelectionAnswer != value)
            {
                Properties.Settings.Default.BupSelectionAnswer = value;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Autorise la transparence
        /// </summary>
        /// <param name="value"></param>
        private void AllowsTransparencyChanged(bool value)
        {
            if (Properties.Settings.Default.AllowsTransparency != value)
            {
                // Compared before writing, so unchanged values do not cause a Save.
                Properties.Settings.Default.AllowsTransparency = value;
                Properties.Settings.Default.Save();
            }
        }


        /// <summary>
        /// Gestion des autorisations de sauvegarde automatique des brouillons
        /// </summary>
        /// <param name="value"></param>
        private void AutoSaveDraftsChanged(bool value)
        {
            if (Properties.Settings.Default.AutoSaveDrafts != value)
            {
                // Compared before writing, so unchanged values do not cause a Save.
                Properties.Settings.Default.AutoSaveDrafts = value;
                Properties.Settings.Default.Save();
            }
        }
        #endregion

        #region Event handlers

        #region Popup selection

        /// <summary>
        /// Applies the APN and access technology entered by the user
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        private void ChangeApnTechno_Click(object sender, RoutedEventArgs e)
        {
            //Change APN
            string oldApn = this.AccessPointName;
            // Commits the typed APN, which fires AccesPointNameChanged and stores it. The old
            // value was read just before, so the comparison below tells whether the commit changed
            // anything.
            this.AccessPointNameBindingExpression.UpdateSource();

            //Technologie
            this.AccessTechnologyBindingExpression.UpdateSource();

            // Only an APN change is announced here. A change of access technology is announced by
            // UpdateAccessTechnology once the device accepts it.
            if (oldApn != this.AccessPointName)
            {
                this.Root.NotificationHandler.Popup(Properties.Resources.AccessPointNameUpdated);
            }
        }

        /// <summary>
        /// Validation de la selection des ports COM Modem / Applicatif (Interactif)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetComPorts_Click(object sender, RoutedEventArgs e)
        {
            //Modem
            this.ModemPortBindingExpression.UpdateSource();

            //Interactif
            this.AppPortBindingExpression.UpdateSource();            
            
            // Runs after both source updates, so the device is built from the committed values. It
            // runs before saving, so when simulation is off, the blanked modem and port are what
            // UpdateComPortsSettings stores.
            this.UpdateComPorts();
            this.UpdateComPortsSettings();
            // The message tells whether a simulated device is now in use or has been switched off.
            if(this.IsSimulatedDevice)
            {
                this.Root.NotificationHandler.Popup(Properties.Resources.SimulatedDeviceUpdated);
            }
            else
            {
                this.Root.NotificationHandler.Popup(Properties.Resources.SimulatedDeviceDeactivated);
            }
            
        }      

        /// <summary>
        /// Update Com Ports UI state
        /// </summary>
        private void UpdateComPorts()
        {
            // Outside simulation, both strings are blanked. The device below is still built and
            // assigned, with empty ids.
            if (!this.IsSimulatedDevice)
            {
                this.ModeDescription = string.Empty;
                this.InteractivePort = string.Empty;
            }

            // The post-increment gives this device the current counter value and advances it. The
            // modem and port below point to that id through Parent.
            CompositeDevice device = new CompositeDevice() { Id = _simulatedDeviceId++, Manufacturer = Properties.Resources.SimulatedDeviceManufacturer, VendorId = Properties.Resources.SimulatedDeviceVendorId, ProductId = Properties.Resources.SimulatedDeviceProductId };
            // The modem description serves as the modem's Id, Description and RegValue alike. The
            // port string serves as the port's Id and RegValue.
            DeviceInfo modem = new DeviceInfo { Id = ModeDescription, Parent = device.Id, Description = ModeDescription, RegValue = ModeDescription, Type = DeviceType.Modem };
            DeviceInfo port = new DeviceInfo { Id = this.InteractivePort, Parent = device.Id, RegValue = InteractivePort, Type = DeviceType.COMPort };
            device.Devices.Add(modem);
            device.Devices.Add(port);
            //Validate Simulated device.
            device.Validate();
            // Replaces DevicesService.SimulatedDevice on each call; Services must be set.
            this.Services.DevicesService.SimulatedDevice = device;
        }

        /// <summary>
        /// Update Com Ports Settings
        /// </summary>
        private void UpdateComPortsSettings()
        {
            // All three values are saved together when any one of them differs. For example, if
            // only the port changed, all three are written and Save runs once.
            if (this.IsSimulatedDevice != Properties.Settings.Default.IsSimulatedDevice
            || Properties.Settings.Default.SimulatedModemDescription != this.ModeDescription
            || Properties.Settings.Default.SimulatedInteractivePort != this.InteractivePort)
            {
                Properties.Settings.Default.IsSimulatedDevice = this.IsSimulatedDevice;
                Properties.Settings.Default.SimulatedModemDescription = this.ModeDescription;
                Properties.Settings.Default.SimulatedInteractivePort = this.InteractivePort;

                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Reload devices
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void modemDescription_DropDownOpened(object sender, EventArgs e)
        {
            // The device list is refreshed each time the drop-down opens, so it reflects what
            // RasService reports at that moment.
            this.UpdateDevices();
        }

        #endregion

        #region Password

        private void ActivatePin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // PIN activation is always offered; whether it enables or disables the PIN is decided
            // in ActivatePin.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void ChangePin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // PIN change is offered only when Services is set and the SIM context reports the PIN
            // as enabled. With Services null the result is false.
            e.CanExecute = this.Services != null && this.Services.Connection3GService.SimService.SimHelper.SimContext.IsPinEnabled;
            e.Handled = true;
        }

        private void EnterPin_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            e.Handled = true;
        }

        private void ActivatePin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Starts ActivatePin on a background task after a 200 ms delay. All three PIN commands
            // pass the same OnceToken.PinHandling.
            TimeSpan delay = new TimeSpan(0, 0, 0, 0, 200);
            TaskManager.ExecuteBackground(delay, OnceToken.PinHandling, this.ActivatePin);
            e.Handled = true;
        }

        private void ChangePin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Starts ChangePin on a background task under the same OnceToken.PinHandling used by
            // the other PIN commands.
            TaskManager.ExecuteBackground(OnceToken.PinHandling, this.ChangePin);
            e.Handled = true;
        }

        private void EnterPin_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            TaskManager.ExecuteBackground(OnceToken.PinHandling, () =>
            {
                string pin; PinInfo pinState;
                // The PIN and state returned by EnterPinIfNeeded are not used here.
                this.Services.Connection3GService.SimService.SimHelper.EnterPinIfNeeded(out pin, out pinState);
            });
            e.Handled = true;
        }

        /// <summary>
        /// Active ou non le code PIN
        /// </summary>
        private void ActivatePin()
        {
            // Runs on a background task; Services must be set.
            ISimHelper service = this.Services.Connection3GService.SimService.SimHelper;

            string pass = null;
            // GetPassword may open a window, so it is called through TaskManager.InvokeInUI; pass
            // is read right after that call.
            TaskManager.InvokeInUI(() => { pass = this.GetPassword(); });
            if (!string.IsNullOrEmpty(pass))
            {
                // Toggles activation with the password obtained above: an enabled PIN is disabled
                // and a disabled one is enabled. A null or empty password does nothing.
                service.SetPinActivation(!service.SimContext.IsPinEnabled, pass);
            }
        }

        /// <summary>
        /// Change le code PIN
        /// </summary>
        private void ChangePin()
        {
            ISimHelper simHelper = this.Services.Connection3GService.SimService.SimHelper;
            // The PIN state is read on the background thread before the dialog opens, so the
            // dialog can be set up for PIN or PUK entry.
            PinInfo pinInfo = simHelper.GetPinState();
            string oldPass = null;
            string newPass = null;
            TaskManager.InvokeInUI(() => { this.ShowModificationPasswordWindow(pinInfo, out oldPass, out newPass); });            
            // oldPass stays null when the dialog is cancelled, because
            // ShowModificationPasswordWindow sets both outputs to null, so nothing is sent.
            if (oldPass != null)
            {
                // In the Puk1 state the first value is the PUK, and UnlockPin takes it together
                // with the new PIN. Otherwise ChangePin takes the old and new PIN.
                if (pinInfo.State == SimLockState.Puk1)
                {
                    simHelper.UnlockPin(oldPass, newPass);
                }
                else
                {
                    simHelper.ChangePin(oldPass, newPass);
                }
            }
        }

        /// <summary>
        /// Return a pin value or asks it to the user
        /// </summary>
        /// <returns>The pin</returns>
        private string GetPassword()
        {
            ISimHelper simHelper = this.Services.Connection3GService.SimService.SimHelper;
            string pass;
            PinInfo pinInfo;
            // A false result from EnterPinIfNeeded gives null. A true result with a non-empty pass
            // reuses that value without asking. Otherwise PasswordWindow asks the user, and
            // cancelling gives null.
            if (simHelper.EnterPinIfNeeded(out pass, out pinInfo))
            {
                if (!string.IsNullOrEmpty(pass))
                {
                    return pass;
                }

                PasswordWindow passDialog = new PasswordWindow
                {
                    Connection3GService = this.Services.Connection3GService,
                    PinInfo = pinInfo
                };
                if (passDialog.ShowModal())
                {
                    return passDialog.Password;
                }

                return null;
            }
            return null;
        }

        /// <summary>
        /// Display a password modification window
        /// </summary>
        /// <param name="pinInfo">the pin information</param>
        /// <param name="oldPass">Old password</param>
        /// <param name="newPass">New password</param>
        private void ShowModificationPasswordWindow(PinInfo pinInfo, out string oldPass, out string newPass)
        {
            // RequiresPuk is set only in the Puk1 state, matching the branch ChangePin takes with
            // the values returned.
            PasswordModificationWindow passDialog = new PasswordModificationWindow
            {
                Connection3GService = this.Services.Connection3GService,
                PinInfo = pinInfo,
                RequiresPuk = (pinInfo.State == SimLockState.Puk1)
            };
            // Both outputs are filled only when the dialog is confirmed; any other result sets
            // both to null.
            if (passDialog.ShowModal())
            {
                oldPass = passDialog.OldPassword;
                newPass = passDialog.NewPassword;
                return;
            }
            oldPass = null;
            newPass = null;
        }

        #endregion

        #region COM Ports

        /// <summary>
        /// Reload the available devices
        /// </summary>
        private void UpdateDevices()
        {
            if(this.Services != null)
            {
                // Leaves Devices as it was while Services is null.
                this.Devices = this.Services.Connection3GService.RasService.GetDevices();
            }            
        }

        #endregion

        #region Reinit

        /// <summary>
        /// Reinitialize phone number anyway.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">events</param>
        private void ReinitPhoneNumber_Click(object sender, RoutedEventArgs e)
        {
            // Without services there is nothing to reset, and no message is shown.
            if (this.Services == null)
                return;

            // Call it to reinitialize parrot state
            // Do not restart it
            ISimService simService = this.Services.Connection3GService.SimService;

            // Clear number to start Parrot requesting if no bypass
            simService.SmsStoreService.CurrentNumber = null;
            // Clear corporate flag
            if (simService.SimRepositoriesService.Current != null)
            {
                simService.SimRepositoriesService.Current.IsCorpNumber = false;
            }

            //don't refresh repositories automatically : let user do it
            this.PhoneNumberBindingExpression.UpdateTarget();

            // The message is chosen from the parrot state read after the number has been cleared.
            string message = GetReinitMessage(simService.SmsStoreService.ParrotState);

            this.Root.NotificationHandler.Popup(message);
        }

        private string GetReinitMessage(ParrotState parrotState)
        {
            // PhoneAbroad and PhoneBadOperator have their own messages; every other state gives
            // PhoneNumberDemanded.
            switch (parrotState)
            {
                case ParrotState.PhoneAbroad:
                    return Properties.Resources.PhoneNumberNotAllowedAbroad;
                case ParrotState.PhoneBadOperator:
                    return Properties.Resources.PhoneNumberNotAllowedUnknownOperator;
                default:
                    return Properties.Resources.PhoneNumberDemanded;
            }
        }

        /// <summary>
        /// Validation du numéro de téléphone saisi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyPhoneNumber_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // With Services or the rule null, CanExecute keeps its default of false and the event
            // is not marked handled.
            if (this.Services != null && this.PhoneNumberRule != null)
            {
                // Validates the raw text of the control with the current culture, before that text
                // is committed to the bound source.
                ValidationResult result = this.PhoneNumberRule.Validate(this.phoneNumberText.Text, System.Threading.Thread.CurrentThread.CurrentCulture);
                e.CanExecute = result.IsValid;
            }
        }

        /// <summary>
        /// Application du numéro de téléphone saisi
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyPhoneNumber_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Commits the typed number to its source. The CanExecute handler allows this command
            // only while Services is set.
            this.PhoneNumberBindingExpression.UpdateSource();

            SimRepository currentSimRepository = this.Services.Connection3GService.SimService.SimRepositoriesService.Current;
            if (currentSimRepository != null)
            {
                // A number entered by hand is marked as not corporate on the current repository,
                // if there is one.
                currentSimRepository.IsCorpNumber = false;
            }

            // Shown whether or not a current repository exists.
            Root.NotificationHandler.Popup(Properties.Resources.PhoneNumberUpdated);
        }

        #endregion   

        #region System links

        /// <summary>
        /// Gestionnaire de l'événement CanExecute de la commande
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdvancedConfiguration_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The command is always available.
            e.CanExecute = true;
            e.Handled = true;
        }

        /// <summary>
        /// Gestionnaire de l'événement Executed de la commande
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AdvancedConfiguration_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Only reveals the advanced panel; nothing in this class collapses it again.
            this.AdvancedConfiguration = System.Windows.Visibility.Visible;
            e.Handled = true;
        }

        /// <summary>
        /// Gestionnaire d'événements du clic sur le bouton reset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResetParams_Click(object sender, RoutedEventArgs e)
        {
            // Restores the settings defaults. RunAtWindowsStart is set apart because autorun is
            // kept outside the settings. Its callback then writes a null autorun entry, but only
            // if it was true. LoadSettings then pushes the defaults into the properties and,
            // through their callbacks, into the services.
            Properties.Settings.Default.Reset();
            this.RunAtWindowsStart = false;
            this.LoadSettings();

            this.Root.NotificationHandler.Popup(Properties.Resources.ResetDone);
        }

        #endregion 

        #region APNs

        /// <summary>
        /// RasService reconnected or has forced to reconnect and can not by itself -> rollback APN
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="Can not throw exception here")]
        private void RasService_ErrorOccured(object sender, ElementEventArgs<RasException> e)
        {
            // Only errors flagged as a bad APN are handled; others are left for other handlers.
            if (e.Element.IsBadApn)
            {
                // The rollback is queued under the ApnChanges token with the stored silent flag.
                // Handled is computed at once from the same CanRollback check, so the RAS service
                // learns right away whether a rollback target exists.
                TaskManager.ExecuteBackground(OnceToken.ApnChanges, () => this.RollbackFromBadApn(Properties.Settings.Default.ApnRollbackIsSilent));

                // The user is disconnected from Internet while he did not ask it.
                string toApn = null;
                e.Handled = this.CanRollback(out toApn);
            }
        }

        /// <summary>
        /// Called if an imsi based feature has been visited - change APN if necessary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApnUpdaterService_ApnProposed(object sender, ApnProposedEventArgs e)
        {
            // A null or empty proposal undoes the automatic APN. Any other value is offered as the
            // new APN with the event's own silent flag. Both cases run under the ApnChanges token.
            if (string.IsNullOrEmpty(e.Value))
            {
                TaskManager.ExecuteBackground(OnceToken.ApnChanges, () => this.RollbackAutomaticApn(Properties.Settings.Default.ApnRollbackIsSilent));
            }
            else
            {
                TaskManager.ExecuteBackground(OnceToken.ApnChanges, () => this.GoAutomaticApn(e.Value, e.IsSilent));
            }
        }

        #endregion

        #region Bup selection

        /// <summary>
        /// Clear the answer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BupAnswerDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the answer makes GoAutomaticApn ask again next time. The callback stores
            // null.
            this.BupSelectionAnswer = null;
            e.Handled = true;
        }

        #endregion

        #region Sim helper events

        /// <summary>
        /// Runs on the thread that raises the event and calls RollbackAutomaticApn directly, not
        /// through TaskManager.
        /// </summary>
        private void SimHelper_IsImsiReady(object sender, EventArgs e)
        {
            if (this.Services == null)
                return;

            string imsi = this.Services.Connection3GService.SimService.SimHelper.CurrentInfo.Identity;
            
            // A silent rollback happens only when both identities are known and differ. For
            // example, stored id A and current id B give a rollback; an empty stored id, such as
            // after a reset, gives nothing.
            if(!string.IsNullOrEmpty(imsi)
            && !string.IsNullOrEmpty(Properties.Settings.Default.ApnUserId) 
            && imsi != Properties.Settings.Default.ApnUserId)
            {
                this.RollbackAutomaticApn(true);
            }
        }

        #endregion

        #region Rollback and change automatic APN

        /// <summary>
        /// Handles a bad APN reported by RAS: if a rollback target exists, it returns to it, asking
        /// first unless isSilent.
        /// </summary>
        private void RollbackFromBadApn(bool isSilent)
        {
            string toApn;
            if (this.CanRollback(out toApn))
            {
                CompositeDevice device = this.Services.Connection3GService.DefaultDevice;
                // The roaming variant of the question is chosen when the default device reports
                // roaming.
                string message = (device != null && device.NetworkInformation.IsRoaming) ? Properties.Resources.Bup619AndRoaming : Properties.Resources.Bup619;
                // A silent rollback skips the question; otherwise the user's answer decides.
                if (isSilent || this.Root.NotificationHandler.Ask(message))
                {
                    this.Rollback(toApn, isSilent);
                }
            }
        }

        /// <summary>
        /// Undoes an automatic APN without asking. The user is informed afterwards only when the
        /// rollback is not silent.
        /// </summary>
        private void RollbackAutomaticApn(bool isSilent)
        {
            string toApn;
            if (this.CanRollback(out toApn))
            {
                this.Rollback(toApn, isSilent);
                if (!isSilent)
                {
                    this.Root.NotificationHandler.Inform(Properties.Resources.BupRollback);
                }
            }
        }

        /// <summary>
        /// Adopts a proposed APN when it differs from the stored one. Deciding whether to accept
        /// goes in order: silent, then the standing answer, then a question.
        /// </summary>
        private void GoAutomaticApn(string toApn, bool isSilent)
        {
            string fromApn = Properties.Settings.Default.AccessPointName;

            // The comparison ignores case under the current culture, so a proposal that differs
            // only in letter case (for example "abc" and "ABC") changes nothing.
            if (!string.Equals(fromApn, toApn, StringComparison.CurrentCultureIgnoreCase))
            {
                bool accept;
                bool? savedAnswer = false;

                //No ask if silent
                if (isSilent)
                {
                    // A silent proposal is accepted without asking.
                    accept = true;
                }
                else if (this.BupSelectionAnswer.HasValue)
                {
                    // A standing answer, true or false, is applied without asking.
                    accept = this.BupSelectionAnswer.Value;
                }
                else
                {
                    // The proposed APN is inserted into the question text.
                    string message = string.Format(Properties.Resources.BupSelection, toApn);
                    accept = this.Root.NotificationHandler.Ask(message, true);
                }

                if (accept)
                {
                    // The current APN is passed as the backup, so a later rollback can return to
                    // it. isSilent is stored as the silent flag for that rollback.
                    this.ChangeApn(toApn, fromApn, isSilent);
                    if (!isSilent)
                    {
                        this.OnAutoApnChanged();
                    }
                }

                if (savedAnswer == true)
                {
                    this.BupSelectionAnswer = accept;
                }
            }
        }

        /// <summary>
        /// Picks the rollback target. The stored backup is used first. If there is no backup and
        /// the current APN equals DefaultAutomaticAccessPointName (ignoring case),
        /// FallbackAccessPointName is used. It returns true only when the target is non-empty and
        /// differs from the current APN; for example, no backup and an empty fallback give false.
        /// </summary>
        private bool CanRollback(out string toApn)
        {
            string fromApn = Properties.Settings.Default.AccessPointName;
            toApn = Properties.Settings.Default.AccessPointNameBackup;

            if (string.IsNullOrEmpty(toApn))
            {
                if (string.Equals(fromApn, Properties.Settings.Default.DefaultAutomaticAccessPointName, StringComparison.CurrentCultureIgnoreCase))
                {
                    toApn = Properties.Settings.Default.FallbackAccessPointName;
                }
            }

            return !string.IsNullOrEmpty(toApn) && !string.Equals(fromApn, toApn, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Update apn value without backup value
        /// </summary>
        /// <param name="toApn">new value</param>
        /// <param name="isSilent">change the interface value or not</param>
        private void Rollback(string toApn, bool isSilent)
        {
            // Passes a null backup and the silent flag true. After a rollback the stored backup is
            // cleared, so a later rollback relies on the default and fallback pair.
            this.ChangeApn(toApn, null, true);
            if (!isSilent)
            {
                this.OnAutoApnChanged();
            }
        }

        /// <summary>
        /// The settings are written first with the backup. The property assignment that follows
        /// reaches AccesPointNameChanged, finds the setting already equal, and leaves the backup in
        /// place.
        /// </summary>
        private void ChangeApn(string toApn, string fromApn, bool apnRollbackIsSilent)
        {
            this.SetAccesPointName(toApn, fromApn, apnRollbackIsSilent);
            this.AccessPointName = toApn;
        }

        /// <summary>
        /// Show advanced cfg if necessary
        /// </summary>
        private void CheckAdvancedConfiguration()
        {
            // Only shows the panel; a non-simulated device leaves its visibility unchanged.
            if (this.IsSimulatedDevice)
            {
                this.AdvancedConfiguration = Visibility.Visible;
            }
        }
        #endregion

        /// <summary>
        /// Repositories service current repository has changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">events</param>
        private void SimRepositoriesService_CurrentRepositoryChanged(object sender, EventArgs e)
        {
            if (this.Services == null)
                return;

            SimRepository currentRepository = this.Services.Connection3GService.SimService.SimRepositoriesService.Current;
            // The advanced panel is revealed when the current repository has a non-empty phone
            // number that is not flagged as corporate.
            if (currentRepository != null && !string.IsNullOrEmpty(currentRepository.PhoneNumber) && !currentRepository.IsCorpNumber)
            {
                this.AdvancedConfiguration = Visibility.Visible;
            }
        }

        /// <summary>
        /// Runs on a background task started by SetAccessTechnology. isLoadingSettings is the value
        /// captured when that task was queued.
        /// </summary>
        private void UpdateAccessTechnology(AccessTechnologyChoice value, bool isLoadingSettings)
        {
            ISimService simService = this.Services.Connection3GService.SimService;
            SimContext simContext = simService.SimHelper.SimContext;
            AccessTechnologyChoice oldValue = simContext.AccessTechnologyToUse;

            // Nothing is done when the SIM context already holds this technology.
            if (oldValue != value)
            {
                // Assigned before calling SimHelper.UpdateAccessTechnology, which takes no
                // argument.
                simContext.AccessTechnologyToUse = value;
                // During a load only the context is set; there is no device update, popup or
                // network refresh.
                if (!isLoadingSettings)
                {
                    try
                    {
                        simService.SimHelper.UpdateAccessTechnology();

                        Root.NotificationHandler.Popup(Properties.Resources.AccessTechnologyChanged);
                    }
                    catch
                    {
                        // On failure, the context and the property go back to the old value, the
                        // combo box is refreshed on the UI thread, and the exception is rethrown.
                        // The network information refresh below is then skipped.
                        simContext.AccessTechnologyToUse = oldValue;
                        this.AccessTechnology = oldValue;
                        TaskManager.InvokeInUI(this.AccessTechnologyBindingExpression.UpdateTarget);

                        throw;
                    }

                    // Runs only after a successful device update.
                    simService.RasNetworkInfoService.Refresh();
                }
            }
        }

        private void InitializeSystemLinks()
        {
            // A fixed list of French display names, each paired with a Windows control panel
            // (.cpl) or management console (.msc) file name.
            this.SystemLinks = new ApplicationLink[]
            {
                new ApplicationLink { Name = "Ajout/Suppression de Programmes", Link = "appwiz.cpl" },
                new ApplicationLink { Name = "Centre de Sécurité", Link = "wscui.cpl" },
                new ApplicationLink { Name = "Gestion du Parefeu", Link = "firewall.cpl" },
                new ApplicationLink { Name = "Gestionnaire de Périphériques", Link = "devmgmt.msc" },
                new ApplicationLink { Name = "Observateur d'Evénements", Link = "eventvwr.msc" },
                new ApplicationLink { Name = "Options d'Internet", Link = "inetcpl.cpl" },
                new ApplicationLink { Name = "Services Windows", Link = "services.msc" }
            };
        }

        /// <summary>
        /// The selected list entry takes priority over the typed text. The chosen string is passed
        /// to Process.Start unchanged.
        /// </summary>
        private void SystemLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string link;
            if (this.SelectedSystemLink != null)
            {
                link = this.SelectedSystemLink.Link;
            }
            else
            {
                link = this.TextSystemLink;
            }

            Process.Start(link);
            e.Handled = true;
        }

        private void SystemLink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Typed text counts only when something remains after trimming; for example, "   "
            // gives false.
            e.CanExecute = this.SelectedSystemLink != null || (this.TextSystemLink != null && this.TextSystemLink.Trim().Length > 0);
            e.Handled = true;
        }

        #region Remote assistance
        
        private void LaunchRemoteAssistance_Click(object sender, RoutedEventArgs e)
        {
            // Starts LaunchRemoteAssistance on a background task. Launch and uninstall share the
            // OnceToken.RemoteAssistance token.
            TaskManager.ExecuteBackground(OnceToken.RemoteAssistance, new Procedure(this.LaunchRemoteAssistance));
            e.Handled = true;
        }

        private void UninstallRemoteAssistance_Click(object sender, RoutedEventArgs e)
        {
            // Starts UninstallRemoteAssistance on a background task under the same
            // RemoteAssistance token as launching.
            TaskManager.ExecuteBackground(OnceToken.RemoteAssistance, new Procedure(this.UninstallRemoteAssistance));
            e.Handled = true;
        }

        private void LaunchRemoteAssistance()
        {
            // Only a failed launch is reported to the user.
            bool isOk = this.Services.RemoteAssistanceHelper.LaunchRemoteAssistance();
            if (!isOk)
            {
                this.Root.NotificationHandler.Popup(Properties.Resources.RemoteAssistanceLaunchFailed);
            }
        }

        private void UninstallRemoteAssistance()
        {
            // Uninstall reports both outcomes, success and failure.
            bool isOk = this.Services.RemoteAssistanceHelper.UninstallRemoteAssistance();
            if (isOk)
            {
                this.Root.NotificationHandler.Popup(Properties.Resources.RemoteAssistanceUninstallSuccess);
            }
            else
            {
                this.Root.NotificationHandler.Popup(Properties.Resources.RemoteAssistanceUninstallFailed);
            }
        }

        #endregion

		#endregion   
    }
}
