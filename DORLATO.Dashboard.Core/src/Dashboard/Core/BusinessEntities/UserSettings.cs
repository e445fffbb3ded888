/*
 * Holds a user's application preferences as observable properties that other code can subscribe to
 * one at a time. Every property setter hands its property name, backing field, new value and a
 * private callback to SetProperty. Each callback ignores the value it receives and raises the
 * matching parameterless EventHandler event with EventArgs.Empty. The SetProperty overrides wrap
 * the base implementation: if it throws UnauthorizedAccessException, they put the backing field
 * back to its earlier value and rethrow. The culture is stored as a CultureInfo but reaches XML
 * serialization only through its name string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.BusinessEntities.Collections.Specialized;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Derives from NotifyObject and overrides its SetProperty overloads. The getters read fields
    /// directly, so only writes go through that machinery.
    /// </summary>
    public class UserSettings : NotifyObject
    {

        #region Fields

        /// <summary>
        /// Backing fields start at the default of their type (null, false or zero). In this class
        /// they are written only inside the property setters via SetProperty, so the rollback in
        /// the overrides below covers every write.
        /// </summary>
        private List<MobileAccessTechnologyChoice> _allowedAccessTechnologiesChoices;

        private SwitcherMode _connectionSwitcherMode;

        private string _accessPointName;

        private string _accessPointNameBackup;

        private bool _sendReports;

        private bool _autoUpdate;

        private bool _allowsAbroadConnections;

        private MobileAccessTechnologyChoice _accessTechnology;

        /// <summary>
        /// A nullable bool, so it holds three states: true, false and null. Null is kept as its own
        /// value, not folded into false; the same holds for _allowsWindowsTransparency and
        /// _allowNdis.
        /// </summary>
        private bool? _bupSelectionAnswer;

        private bool _isSimulatedDevice;

        private string _interactivePort;

        private string _modemFriendlyName;

        private bool? _allowsWindowsTransparency;

        private bool _autoSaveDrafts;

        private bool? _allowNdis;

        private bool _runAtWindowsStart;

        private bool _silentRunAtWindowsStart;

        private string _smsCenterNumber;

        private ViewMode _windowMode;

        /// <summary>
        /// Written only through the CultureInfo property, including when CultureInfoName is
        /// assigned, so both ways of setting the culture reach the same change callback.
        /// </summary>
        private CultureInfo _cultureInfo;

        private bool _viewAbroadConsumption;

        private bool _notifyConsumptionWhenConnected;

        private bool _allowPhonebookUcs2;

        private bool _useSoftwareOnlyRenderMode;

        private bool _useLayoutRounding;

        private bool _improveTextFormattingMode;

        private MainConnectionTypes _displayedConnections;

        private MainConnectionTypes _connectionsPriorities;

        private bool _useComboBoxForWifiNetworks;

        private bool _useSmsChatView;

        private string _themeColors;

        private string _themeTemplates;

        private string _themeIcons;

        private string _themeRenderingSize;

        private bool _settingsLocked;

        private bool _canLockSettings;
        #endregion

        #region Public properties

        /// <summary>
        /// The setter swaps the whole list reference. Adding to or removing from the current list
        /// in place never calls SetProperty, so such edits raise no
        /// AllowedAccessTechnologiesChoicesChanged. The callback it passes takes IList rather than
        /// List, which C# accepts because a method group may have a broader parameter type than the
        /// delegate.
        /// </summary>
        public List<MobileAccessTechnologyChoice> AllowedAccessTechnologiesChoices
        {
            get { return _allowedAccessTechnologiesChoices; }
            set { SetProperty("AllowedAccessTechnologiesChoices", ref _allowedAccessTechnologiesChoices, value, OnAllowedAccessTechnologiesChoicesChanged); }
        }

        public SwitcherMode ConnectionSwitcherMode
        {
            get { return _connectionSwitcherMode; }
            set { SetProperty("ConnectionSwitcherMode", ref _connectionSwitcherMode, value, OnConnectionSwitcherModeChanged); }
        }

        public string AccessPointName
        {
            get { return _accessPointName; }
            set { SetProperty("AccessPointName", ref _accessPointName, value, OnAccessPointNameChanged); }
        }

        /// <summary>
        /// Has its own field and event: setting AccessPointName never touches this value, and
        /// setting this one never touches AccessPointName.
        /// </summary>
        public string AccessPointNameBackup
        {
            get { return _accessPointNameBackup; }
            set { SetProperty("AccessPointNameBackup", ref _accessPointNameBackup, value, OnAccessPointNameBackupChanged); }
        }

        public bool SendReports
        {
            get { return _sendReports; }
            set { SetProperty("SendReports", ref _sendReports, value, OnSendReportsChanged); }
        }

        public bool AutoUpdate
        {
            get { return _autoUpdate; }
            set { SetProperty("AutoUpdate", ref _autoUpdate, value, OnAutoUpdateChanged); }
        }

        public bool AllowsAbroadConnections
        {
            get { return _allowsAbroadConnections; }
            set { SetProperty("AllowsAbroadConnections", ref _allowsAbroadConnections, value, OnAllowsAbroadConnectionsChanged); }
        }

        public MobileAccessTechnologyChoice AccessTechnology
        {
            get { return _accessTechnology; }
            set { SetProperty("AccessTechnology", ref _accessTechnology, value, OnAccessTechnologyChanged); }
        }

        public bool? BupSelectionAnswer
        {
            get { return _bupSelectionAnswer; }
            set { SetProperty("BupSelectionAnswer", ref _bupSelectionAnswer, value, OnBupSelectionAnswerChanged); }
        }

        public bool IsSimulatedDevice
        {
            get { return _isSimulatedDevice; }
            set { SetProperty("IsSimulatedDevice", ref _isSimulatedDevice, value, OnIsSimulatedDeviceChanged); }
        }

        public string InteractivePort
        {
            get { return _interactivePort; }
            set { SetProperty("InteractivePort", ref _interactivePort, value, OnInteractivePortChanged); }
        }

        public string ModemFriendlyName
        {
            get { return _modemFriendlyName; }
            set { SetProperty("ModemFriendlyName", ref _modemFriendlyName, value, OnModemFriendlyNameChanged); }
        }

        public bool? AllowsWindowsTransparency
        {
            get { return _allowsWindowsTransparency; }
            set { SetProperty("AllowsWindowsTransparency", ref _allowsWindowsTransparency, value, OnAllowsWindowsTransparencyChanged); }
        }

        public bool AutoSaveDrafts
        {
            get { return _autoSaveDrafts; }
            set { SetProperty("AutoSaveDrafts", ref _autoSaveDrafts, value, OnAutoSaveDraftsChanged); }
        }

        public bool? AllowNdis
        {
            get { return _allowNdis; }
            set { SetProperty("AllowNdis", ref _allowNdis, value, OnAllowNdisChanged); }
        }

        /// <summary>
        /// The callbacks for this property, SilentRunAtWindowsStart and SmsCenterNumber lack the
        /// Changed suffix in their names, yet they raise RunAtWindowsStartChanged,
        /// SilentRunAtWindowsStartChanged and SmsCenterNumberChanged like every other callback.
        /// </summary>
        public bool RunAtWindowsStart
        {
            get { return _runAtWindowsStart; }
            set { SetProperty("RunAtWindowsStart", ref _runAtWindowsStart, value, OnRunAtWindowsStart); }
        }

        public bool SilentRunAtWindowsStart
        {
            get { return _silentRunAtWindowsStart; }
            set { SetProperty("SilentRunAtWindowsStart", ref _silentRunAtWindowsStart, value, OnSilentRunAtWindowsStart); }
        }

        public string SmsCenterNumber
        {
            get { return _smsCenterNumber; }
            set { SetProperty("SmsCenterNumber", ref _smsCenterNumber, value, OnSmsCenterNumber); }
        }

        public ViewMode WindowMode
        {
            get { return _windowMode; }
            set { SetProperty("WindowMode", ref _windowMode, value, OnWindowModeChanged); }
        }

        /// <summary>
        /// String view of CultureInfo that XML serialization reads and writes in its place. Reading
        /// gives null when no culture is set, otherwise the culture's Name; for example, a culture
        /// built from "fr-FR" reads back as "fr-FR".
        /// </summary>
        public string CultureInfoName
        {
            get { return CultureInfo != null ? CultureInfo.Name : null; }
            // Always builds a new CultureInfo and assigns it through the CultureInfo property, so
            // the usual change callback path runs. The CultureInfo constructor throws
            // ArgumentNullException on null, and if it throws at all nothing is assigned, so the
            // current culture stays as it was.
            set { CultureInfo = new CultureInfo(value); }
        }

        /// <summary>
        /// XmlIgnore stops XmlSerializer from handling the CultureInfo object itself. The culture
        /// travels through CultureInfoName instead, whose setter ends up here during
        /// deserialization.
        /// </summary>
        [XmlIgnore]
        public CultureInfo CultureInfo
        {
            get { return _cultureInfo; }
            set { SetProperty("CultureInfo", ref _cultureInfo, value, OnCultureInfoChanged); }
        }

        public bool ViewAbroadConsumption
        {
            get { return _viewAbroadConsumption; }
            set { SetProperty("ViewAbroadConsumption", ref _viewAbroadConsumption, value, OnViewAbroadConsumptionChanged); }
        }

        public bool NotifyConsumptionWhenConnected
        {
            get { return _notifyConsumptionWhenConnected; }
            set { SetProperty("NotifyConsumptionWhenConnected", ref _notifyConsumptionWhenConnected, value, OnNotifyConsumptionWhenConnectedChanged); }
        }

        public bool AllowPhonebookUcs2
        {
            get { return _allowPhonebookUcs2; }
            set { SetProperty("AllowPhonebookUcs2", ref _allowPhonebookUcs2, value, OnAllowPhonebookUcs2Changed); }
        }

        public bool UseSoftwareOnlyRenderMode
        {
            get { return _useSoftwareOnlyRenderMode; }
            set { SetProperty("UseSoftwareOnlyRenderMode", ref _useSoftwareOnlyRenderMode, value, OnUseSoftwareOnlyRenderModeChanged); }
        }

        public bool UseLayoutRounding
        {
            get { return _useLayoutRounding; }
            set { SetProperty("UseLayoutRounding", ref _useLayoutRounding, value, OnUseLayoutRoundingChanged); }
        }

        public bool ImproveTextFormattingMode
        {
            get { return _improveTextFormattingMode; }
            set { SetProperty("ImproveTextFormattingMode", ref _improveTextFormattingMode, value, OnImproveTextFormattingModeChanged); }
        }

        /// <summary>
        /// The explicit MainConnectionTypes type argument, here and in ConnectionsPriorities,
        /// selects the same four-argument overload that type inference picks for the other setters.
        /// </summary>
        public MainConnectionTypes DisplayedConnections
        {
            get { return _displayedConnections; }
            set { SetProperty<MainConnectionTypes>("DisplayedConnections", ref _displayedConnections, value, OnDisplayedConnectionsChanged); }
        }

        /// <summary>
        /// Shares its enum type with DisplayedConnections but has a separate field and event, so
        /// changing one never raises the other's event.
        /// </summary>
        public MainConnectionTypes ConnectionsPriorities
        {
            get { return _connectionsPriorities; }
            set
            {
                SetProperty<MainConnectionTypes>("ConnectionsPriorities", ref _connectionsPriorities, value, OnConnectionsPrioritiesChanged);
            }
        }

        public bool UseComboBoxForWifiNetworks
        {
            get { return _useComboBoxForWifiNetworks; }
            set
            {
                SetProperty("UseComboBoxForWifiNetworks", ref _useComboBoxForWifiNetworks, value, OnUseComboBoxForWifiNetworksChanged);
            }
        }

        public bool UseSmsChatView
        {
            get { return _useSmsChatView; }
            set { SetProperty("UseSmsChatView", ref _useSmsChatView, value, OnUseSmsChatViewChanged); }
        }

        /// <summary>
        /// The four theme properties are plain strings with no format check here. Any value,
        /// including null, is passed to SetProperty as it is.
        /// </summary>
        public string ThemeColors
        {
            get { return _themeColors; }
            set { SetProperty("ThemeColors", ref _themeColors, value, OnThemeColorsChanged); }
        }

        public string ThemeTemplates
        {
            get { return _themeTemplates; }
            set { SetProperty("ThemeTemplates", ref _themeTemplates, value, OnThemeTemplatesChanged); }
        }

        public string ThemeIcons
        {
            get { return _themeIcons; }
            set { SetProperty("ThemeIcons", ref _themeIcons, value, OnThemeIconsChanged); }
        }

        public string ThemeRenderingSize
        {
            get { return _themeRenderingSize; }
            set { SetProperty("ThemeRenderingSize", ref _themeRenderingSize, value, OnThemeRenderingSizeChanged); }
        }

        /// <summary>
        /// SettingsLocked and CanLockSettings go through the same rollback-guarded SetProperty as
        /// every other property. Nothing in this class reads either flag before a write.
        /// </summary>
        public bool SettingsLocked
        {
            get { return _settingsLocked; }
            set { SetProperty("SettingsLocked", ref _settingsLocked, value, OnSettingsLocked); }
        }

        public bool CanLockSettings
        {
            get { return _canLockSettings; }
            set { SetProperty("CanLockSettings", ref _canLockSettings, value, OnCanLockSettingsChanged); }
        }
        #endregion

        #region Events

        /// <summary>
        /// Every event here is raised only from its private callback, with the settings object as
        /// sender and EventArgs.Empty. A subscriber therefore learns which property changed from
        /// the event it hooked and must read that property for the new value.
        /// </summary>
        public event EventHandler AllowedAccessTechnologiesChoicesChanged;

        public event EventHandler ConnectionSwitcherModeChanged;

        public event EventHandler AccessPointNameChanged;

        public event EventHandler AccessPointNameBackupChanged;

        public event EventHandler SendReportsChanged;

        public event EventHandler AutoUpdateChanged;

        public event EventHandler AllowsAbroadConnectionsChanged;

        public event EventHandler AccessTechnologyChanged;

        public event EventHandler BupSelectionAnswerChanged;

        public event EventHandler IsSimulatedDeviceChanged;

        public event EventHandler InteractivePortChanged;

        public event EventHandler ModemFriendlyNameChanged;

        public event EventHandler AllowsWindowsTransparencyChanged;

        public event EventHandler AutoSaveDraftsChanged;

        public event EventHandler AllowNdisChanged;

        public event EventHandler RunAtWindowsStartChanged;

        public event EventHandler SilentRunAtWindowsStartChanged;

        public event EventHandler SmsCenterNumberChanged;

        public event EventHandler WindowModeChanged;

        public event EventHandler CultureInfoChanged;

        public event EventHandler ViewAbroadConsumptionChanged;

        public event EventHandler NotifyConsumptionWhenConnectedChanged;

        public event EventHandler AllowPhonebookUcs2Changed;

        public event EventHandler UseSoftwareOnlyRenderModeChanged;

        public event EventHandler UseLayoutRoundingChanged;

        public event EventHandler ImproveTextFormattingModeChanged;

        public event EventHandler DisplayedConnectionsChanged;

        public event EventHandler ConnectionsPrioritiesChanged;

        public event EventHandler UseComboBoxForWifiNetworksChanged;

        public event EventHandler UseSmsChatViewChanged;

        public event EventHandler ThemeColorsChanged;

        public event EventHandler ThemeTemplatesChanged;

        public event EventHandler ThemeIconsChanged;

        public event EventHandler ThemeRenderingSizeChanged;

        public event EventHandler SettingsLockedChanged;

        public event EventHandler CanLockSettingsChanged;
        #endregion

        #region Private event handlers
        /// <summary>
        /// Like every callback below, it tests the event for null so that having no subscribers is
        /// not an error. The value parameter is received but not used.
        /// </summary>
        private void OnAllowedAccessTechnologiesChoicesChanged(IList<MobileAccessTechnologyChoice> allowedAccessTechnologiesChoices)
        {
            if (AllowedAccessTechnologiesChoicesChanged != null)
                AllowedAccessTechnologiesChoicesChanged(this, EventArgs.Empty);
        }

        private void OnConnectionSwitcherModeChanged(SwitcherMode connectionSwitcherMode)
        {
            if (ConnectionSwitcherModeChanged != null)
                ConnectionSwitcherModeChanged(this, EventArgs.Empty);
        }

        private void OnAccessPointNameChanged(string accessPointName)
        {
            if (AccessPointNameChanged != null)
                AccessPointNameChanged(this, EventArgs.Empty);
        }

        private void OnAccessPointNameBackupChanged(string accessPointNameBackup)
        {
            if (AccessPointNameBackupChanged != null)
                AccessPointNameBackupChanged(this, EventArgs.Empty);
        }

        private void OnSendReportsChanged(bool sendReports)
        {
            if (SendReportsChanged != null)
                SendReportsChanged(this, EventArgs.Empty);
        }

        private void OnAutoUpdateChanged(bool autoUpdate)
        {
            if (AutoUpdateChanged != null)
                AutoUpdateChanged(this, EventArgs.Empty);
        }

        private void OnAllowsAbroadConnectionsChanged(bool allowsAbroadConnections)
        {
            if (AllowsAbroadConnectionsChanged != null)
                AllowsAbroadConnectionsChanged(this, EventArgs.Empty);
        }

        private void OnAccessTechnologyChanged(MobileAccessTechnologyChoice accessTechnology)
        {
            if (AccessTechnologyChanged != null)
                AccessTechnologyChanged(this, EventArgs.Empty);
        }

        private void OnBupSelectionAnswerChanged(bool? bupSelectionAnswer)
        {
            if (BupSelectionAnswerChanged != null)
                BupSelectionAnswerChanged(this, EventArgs.Empty);
        }

        private void OnIsSimulatedDeviceChanged(bool isSimulatedDevice)
        {
            if (IsSimulatedDeviceChanged != null)
                IsSimulatedDeviceChanged(this, EventArgs.Empty);
        }

        private void OnInteractivePortChanged(string interactivePort)
        {
            if (InteractivePortChanged != null)
                InteractivePortChanged(this, EventArgs.Empty);
        }

        private void OnModemFriendlyNameChanged(string modemFriendlyName)
        {
            if (ModemFriendlyNameChanged != null)
                ModemFriendlyNameChanged(this, EventArgs.Empty);
        }

        private void OnAllowsWindowsTransparencyChanged(bool? allowsWindowsTransparency)
        {
            if (AllowsWindowsTransparencyChanged != null)
                AllowsWindowsTransparencyChanged(this, EventArgs.Empty);
        }

        private void OnAutoSaveDraftsChanged(bool autoSaveDrafts)
        {
            if (AutoSaveDraftsChanged != null)
                AutoSaveDraftsChanged(this, EventArgs.Empty);
        }

        private void OnAllowNdisChanged(bool? allowNdis)
        {
            if (AllowNdisChanged != null)
                AllowNdisChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises RunAtWindowsStartChanged even though the method name lacks the Changed suffix.
        /// The silent-start and SMS-center callbacks that follow work the same way.
        /// </summary>
        private void OnRunAtWindowsStart(bool runAtWindowsStart)
        {
            if (RunAtWindowsStartChanged != null)
                RunAtWindowsStartChanged(this, EventArgs.Empty);
        }

        private void OnSilentRunAtWindowsStart(bool runAtWindowsStart)
        {
            if (SilentRunAtWindowsStartChanged != null)
                SilentRunAtWindowsStartChanged(this, EventArgs.Empty);
        }

        private void OnSmsCenterNumber(string smsCenterNumber)
        {
            if (SmsCenterNumberChanged != null)
                SmsCenterNumberChanged(this, EventArgs.Empty);
        }

        private void OnWindowModeChanged(ViewMode windowMode)
        {
            if (WindowModeChanged != null)
                WindowModeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs for both CultureInfo and CultureInfoName assignments, since the latter forwards to
        /// the CultureInfo setter.
        /// </summary>
        private void OnCultureInfoChanged(CultureInfo cultureInfo)
        {
            if (CultureInfoChanged != null)
                CultureInfoChanged(this, EventArgs.Empty);
        }

        private void OnViewAbroadConsumptionChanged(bool value)
        {
            if (ViewAbroadConsumptionChanged != null)
                ViewAbroadConsumptionChanged(this, EventArgs.Empty);
        }

        private void OnNotifyConsumptionWhenConnectedChanged(bool value)
        {
            if (NotifyConsumptionWhenConnectedChanged != null)
                NotifyConsumptionWhenConnectedChanged(this, EventArgs.Empty);
        }

        private void OnAllowPhonebookUcs2Changed(bool value)
        {
            if (AllowPhonebookUcs2Changed != null)
                AllowPhonebookUcs2Changed(this, EventArgs.Empty);
        }

        private void OnUseSoftwareOnlyRenderModeChanged(bool value)
        {
            if (UseSoftwareOnlyRenderModeChanged != null)
                UseSoftwareOnlyRenderModeChanged(this, EventArgs.Empty);
        }

        private void OnUseLayoutRoundingChanged(bool value)
        {
            if (UseLayoutRoundingChanged != null)
                UseLayoutRoundingChanged(this, EventArgs.Empty);
        }

        private void OnImproveTextFormattingModeChanged(bool value)
        {
            if (ImproveTextFormattingModeChanged != null)
                ImproveTextFormattingModeChanged(this, EventArgs.Empty);
        }

        private void OnDisplayedConnectionsChanged(MainConnectionTypes value)
        {
            if (DisplayedConnectionsChanged != null)
                DisplayedConnectionsChanged(this, EventArgs.Empty);
        }

        private void OnConnectionsPrioritiesChanged(MainConnectionTypes value)
        {
            if (ConnectionsPrioritiesChanged != null)
                ConnectionsPrioritiesChanged(this, EventArgs.Empty);
        }

        private void OnUseComboBoxForWifiNetworksChanged(bool value)
        {
            if (UseComboBoxForWifiNetworksChanged != null)
                UseComboBoxForWifiNetworksChanged(this, EventArgs.Empty);
        }

        private void OnUseSmsChatViewChanged(bool value)
        {
            if (UseSmsChatViewChanged != null)
                UseSmsChatViewChanged(this, EventArgs.Empty);
        }

        private void OnThemeColorsChanged(string value)
        {
            if (ThemeColorsChanged != null)
                ThemeColorsChanged(this, EventArgs.Empty);
        }

        private void OnThemeTemplatesChanged(string value)
        {
            if (ThemeTemplatesChanged != null)
                ThemeTemplatesChanged(this, EventArgs.Empty);
        }

        private void OnThemeIconsChanged(string value)
        {
            if (ThemeIconsChanged != null)
                ThemeIconsChanged(this, EventArgs.Empty);
        }

        private void OnThemeRenderingSizeChanged(string value)
        {
            if (ThemeRenderingSizeChanged != null)
                ThemeRenderingSizeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The four SetProperty overrides share one pattern: copy the field, call the base, and on
        /// UnauthorizedAccessException copy the saved value back and rethrow. Only that exception
        /// type is caught; any other exception leaves the field as the base left it.
        /// </summary>
        protected override void SetProperty<T>(string name, ref T field, T value)
        {
            // For a reference type this copies the reference, so a restore brings back the same
            // object, not its earlier contents.
            T previousValue = field;

            try
            {
                base.SetProperty<T>(name, ref field, value);
            }
            catch (UnauthorizedAccessException)
            {
                // Example: AccessPointName holds "a" and a caller assigns "b". If the base writes
                // "b" to the field and then throws UnauthorizedAccessException, this line sets the
                // field back to "a". Only the field is restored, so anything the base did before
                // throwing, such as invoking a callback, stays done.
                field = previousValue;

                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller of the property setter still sees the failure after the field is
                // restored.
                throw;
            }
        }

        /// <summary>
        /// With CallerMemberName, a call from inside a property setter gets that property's name
        /// without passing it. The name is forwarded to the base unchanged.
        /// </summary>
        protected override void SetProperty<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            T previousValue = field;

            try
            {
                base.SetProperty<T>(ref field, value, name);
            }
            catch (UnauthorizedAccessException)
            {
                field = previousValue;

                throw;
            }
        }

        /// <summary>
        /// This is the overload every property setter in this class calls, so it is the rollback
        /// that actually guards them. The onValueChanged callback is passed through to the base as
        /// is.
        /// </summary>
        protected override void SetProperty<T>(string name, ref T field, T value, Procedure<T> onValueChanged)
        {
            T previousValue = field;

            try
            {
                base.SetProperty<T>(name, ref field, value, onValueChanged);
            }
            catch (UnauthorizedAccessException)
            {
                field = previousValue;

                throw;
            }
        }

        /// <summary>
        /// Passes all three callbacks and the updateValueOnlyIfDifferent flag to the base
        /// untouched. The rollback matches the other overloads, so the field's earlier value is
        /// restored whichever callbacks were supplied.
        /// </summary>
        protected override void SetProperty<T>(string name, ref T field, T value, Procedure<T> onValueChanging, Procedure<T> onValueChanged, Procedure<T, T> onValueChanges, bool updateValueOnlyIfDifferent)
        {
            T previousValue = field;

            try
            {
                base.SetProperty<T>(name, ref field, value, onValueChanging, onValueChanged, onValueChanges, updateValueOnlyIfDifferent);
            }
            catch (UnauthorizedAccessException)
            {
                field = previousValue;

                throw;
            }
        }

        /// <summary>
        /// Raises SettingsLockedChanged with EventArgs.Empty whenever SetProperty invokes it for
        /// SettingsLocked; the method name lacks the Changed suffix.
        /// </summary>
        private void OnSettingsLocked(bool value)
        {
            if (SettingsLockedChanged != null)
                SettingsLockedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Same null check and empty arguments as the other callbacks. It is reached only through
        /// the CanLockSettings setter.
        /// </summary>
        private void OnCanLockSettingsChanged(bool value)
        {
            if (CanLockSettingsChanged != null)
                CanLockSettingsChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
