namespace DORLATO.Dashboard.Resources.Client {
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class GlobalResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GlobalResources() {
        }
        
        /// <summary>
        ///   Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.Dashboard.Resources.Client.GlobalResources", typeof(GlobalResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AbortDownload {
            get {
                return ResourceManager.GetString("AbortDownload", resourceCulture);
            }
        }
        
        public static string AccessPointNameUpdated {
            get {
                return ResourceManager.GetString("AccessPointNameUpdated", resourceCulture);
            }
        }
        
        public static string AccessTechnologyChanged {
            get {
                return ResourceManager.GetString("AccessTechnologyChanged", resourceCulture);
            }
        }
        
        public static string AdminSettingsAskForChanges {
            get {
                return ResourceManager.GetString("AdminSettingsAskForChanges", resourceCulture);
            }
        }
        
        public static string AppStartFailed {
            get {
                return ResourceManager.GetString("AppStartFailed", resourceCulture);
            }
        }
        
        public static string AutoUpdateMsg {
            get {
                return ResourceManager.GetString("AutoUpdateMsg", resourceCulture);
            }
        }
        
        public static string BadPinCode {
            get {
                return ResourceManager.GetString("BadPinCode", resourceCulture);
            }
        }
        
        public static string BadPukCode {
            get {
                return ResourceManager.GetString("BadPukCode", resourceCulture);
            }
        }
        
        public static string Bup619 {
            get {
                return ResourceManager.GetString("Bup619", resourceCulture);
            }
        }
        
        public static string Bup619AndRoaming {
            get {
                return ResourceManager.GetString("Bup619AndRoaming", resourceCulture);
            }
        }
        
        public static string BupChangeConfirm {
            get {
                return ResourceManager.GetString("BupChangeConfirm", resourceCulture);
            }
        }
        
        public static string BupRollback {
            get {
                return ResourceManager.GetString("BupRollback", resourceCulture);
            }
        }
        
        public static string BupSelection {
            get {
                return ResourceManager.GetString("BupSelection", resourceCulture);
            }
        }
        
        public static string CloseActionsConfirm {
            get {
                return ResourceManager.GetString("CloseActionsConfirm", resourceCulture);
            }
        }
        
        public static string CloseConfirmation {
            get {
                return ResourceManager.GetString("CloseConfirmation", resourceCulture);
            }
        }
        
        public static string CloseConfirmationWhenConnected {
            get {
                return ResourceManager.GetString("CloseConfirmationWhenConnected", resourceCulture);
            }
        }
        
        public static string CloseInstallConfirmation {
            get {
                return ResourceManager.GetString("CloseInstallConfirmation", resourceCulture);
            }
        }
        
        public static string ConfirmAbroadActivation {
            get {
                return ResourceManager.GetString("ConfirmAbroadActivation", resourceCulture);
            }
        }
        
        public static string ContactDeletion {
            get {
                return ResourceManager.GetString("ContactDeletion", resourceCulture);
            }
        }
        
        public static string CorruptedConfigFile {
            get {
                return ResourceManager.GetString("CorruptedConfigFile", resourceCulture);
            }
        }
        
        public static string CorruptedSettingsTitle {
            get {
                return ResourceManager.GetString("CorruptedSettingsTitle", resourceCulture);
            }
        }
        
        public static string DashboardKillMessgae {
            get {
                return ResourceManager.GetString("DashboardKillMessgae", resourceCulture);
            }
        }
        
        public static string DeleteCacheItemConfirmation {
            get {
                return ResourceManager.GetString("DeleteCacheItemConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteMultipleSmsConfirmation {
            get {
                return ResourceManager.GetString("DeleteMultipleSmsConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteSmsConfirmation {
            get {
                return ResourceManager.GetString("DeleteSmsConfirmation", resourceCulture);
            }
        }
        
        public static string DevicesWindowTitle {
            get {
                return ResourceManager.GetString("DevicesWindowTitle", resourceCulture);
            }
        }
        
        public static string EmptyApn {
            get {
                return ResourceManager.GetString("EmptyApn", resourceCulture);
            }
        }
        
        public static string ErrorsOverflow {
            get {
                return ResourceManager.GetString("ErrorsOverflow", resourceCulture);
            }
        }
        
        public static string HowToRemoveCacheItem {
            get {
                return ResourceManager.GetString("HowToRemoveCacheItem", resourceCulture);
            }
        }
        
        public static string InstallationEnd {
            get {
                return ResourceManager.GetString("InstallationEnd", resourceCulture);
            }
        }
        
        public static string InstallScriptNotFound {
            get {
                return ResourceManager.GetString("InstallScriptNotFound", resourceCulture);
            }
        }
        
        public static string InvalidKey {
            get {
                return ResourceManager.GetString("InvalidKey", resourceCulture);
            }
        }
        
        public static string LaunchFileMessage {
            get {
                return ResourceManager.GetString("LaunchFileMessage", resourceCulture);
            }
        }
        
        public static string MultipleContactsDeletion {
            get {
                return ResourceManager.GetString("MultipleContactsDeletion", resourceCulture);
            }
        }
        
        public static string MultipleSession {
            get {
                return ResourceManager.GetString("MultipleSession", resourceCulture);
            }
        }
        
        public static string NewServiceItemLabel {
            get {
                return ResourceManager.GetString("NewServiceItemLabel", resourceCulture);
            }
        }
        
        public static string NotifyIconDefaultTitle {
            get {
                return ResourceManager.GetString("NotifyIconDefaultTitle", resourceCulture);
            }
        }
        
        public static string NotifyIconLanTitle {
            get {
                return ResourceManager.GetString("NotifyIconLanTitle", resourceCulture);
            }
        }
        
        public static string NotifyIconMobileTitle {
            get {
                return ResourceManager.GetString("NotifyIconMobileTitle", resourceCulture);
            }
        }
        
        public static string NotifyIconWifiTitle {
            get {
                return ResourceManager.GetString("NotifyIconWifiTitle", resourceCulture);
            }
        }
        
        public static string NoUpdate {
            get {
                return ResourceManager.GetString("NoUpdate", resourceCulture);
            }
        }
        
        public static string PhoneNumberDemanded {
            get {
                return ResourceManager.GetString("PhoneNumberDemanded", resourceCulture);
            }
        }
        
        public static string PhoneNumberNotAllowedAbroad {
            get {
                return ResourceManager.GetString("PhoneNumberNotAllowedAbroad", resourceCulture);
            }
        }
        
        public static string PhoneNumberNotAllowedUnknownOperator {
            get {
                return ResourceManager.GetString("PhoneNumberNotAllowedUnknownOperator", resourceCulture);
            }
        }
        
        public static string PhoneNumberUpdated {
            get {
                return ResourceManager.GetString("PhoneNumberUpdated", resourceCulture);
            }
        }
        
        public static string PinCodesDifferent {
            get {
                return ResourceManager.GetString("PinCodesDifferent", resourceCulture);
            }
        }
        
        public static string PinCodesNoChange {
            get {
                return ResourceManager.GetString("PinCodesNoChange", resourceCulture);
            }
        }
        
        public static string PreparingInstall {
            get {
                return ResourceManager.GetString("PreparingInstall", resourceCulture);
            }
        }
        
        public static string ProfileCreationFailed {
            get {
                return ResourceManager.GetString("ProfileCreationFailed", resourceCulture);
            }
        }
        
        public static string ProfileDeletionFailed {
            get {
                return ResourceManager.GetString("ProfileDeletionFailed", resourceCulture);
            }
        }
        
        public static string ProfileDeletionQuestion {
            get {
                return ResourceManager.GetString("ProfileDeletionQuestion", resourceCulture);
            }
        }
        
        public static string ProfileEditionFailed {
            get {
                return ResourceManager.GetString("ProfileEditionFailed", resourceCulture);
            }
        }
        
        public static string Ras734 {
            get {
                return ResourceManager.GetString("Ras734", resourceCulture);
            }
        }
        
        public static string RasUnplugHint {
            get {
                return ResourceManager.GetString("RasUnplugHint", resourceCulture);
            }
        }
        
        public static string RemoteAssistanceLaunchFailed {
            get {
                return ResourceManager.GetString("RemoteAssistanceLaunchFailed", resourceCulture);
            }
        }
        
        public static string RemoteAssistanceUninstallFailed {
            get {
                return ResourceManager.GetString("RemoteAssistanceUninstallFailed", resourceCulture);
            }
        }
        
        public static string RemoteAssistanceUninstallSuccess {
            get {
                return ResourceManager.GetString("RemoteAssistanceUninstallSuccess", resourceCulture);
            }
        }
        
        public static string ResendLinkText {
            get {
                return ResourceManager.GetString("ResendLinkText", resourceCulture);
            }
        }
        
        public static string ResendManySms {
            get {
                return ResourceManager.GetString("ResendManySms", resourceCulture);
            }
        }
        
        public static string ResendOneSms {
            get {
                return ResourceManager.GetString("ResendOneSms", resourceCulture);
            }
        }
        
        public static string RestartAfterExceptions {
            get {
                return ResourceManager.GetString("RestartAfterExceptions", resourceCulture);
            }
        }
        
        public static string SerialPortExceptionHint {
            get {
                return ResourceManager.GetString("SerialPortExceptionHint", resourceCulture);
            }
        }
        
        public static string ServiceDown {
            get {
                return ResourceManager.GetString("ServiceDown", resourceCulture);
            }
        }
        
        public static string DorlatoServiceLaunchFailed {
            get {
                return ResourceManager.GetString("DorlatoServiceLaunchFailed", resourceCulture);
            }
        }
        
        public static string ShowInboxLinkText {
            get {
                return ResourceManager.GetString("ShowInboxLinkText", resourceCulture);
            }
        }
        
        public static string SimRegistrationFailedLink {
            get {
                return ResourceManager.GetString("SimRegistrationFailedLink", resourceCulture);
            }
        }
        
        public static string SimRegistrationFailedLong {
            get {
                return ResourceManager.GetString("SimRegistrationFailedLong", resourceCulture);
            }
        }
        
        public static string SimRegistrationFailedShort {
            get {
                return ResourceManager.GetString("SimRegistrationFailedShort", resourceCulture);
            }
        }
        
        public static string SimulatedDeviceDeactivated {
            get {
                return ResourceManager.GetString("SimulatedDeviceDeactivated", resourceCulture);
            }
        }
        
        public static string SimulatedDeviceUpdated {
            get {
                return ResourceManager.GetString("SimulatedDeviceUpdated", resourceCulture);
            }
        }
        
        public static string SimulatedDeviceVendorId {
            get {
                return ResourceManager.GetString("SimulatedDeviceVendorId", resourceCulture);
            }
        }
        
        public static string SmsWarningTitle {
            get {
                return ResourceManager.GetString("SmsWarningTitle", resourceCulture);
            }
        }
        
        public static string SwitchTo3G {
            get {
                return ResourceManager.GetString("SwitchTo3G", resourceCulture);
            }
        }
        
        public static string SwitchTo3GFromWifi {
            get {
                return ResourceManager.GetString("SwitchTo3GFromWifi", resourceCulture);
            }
        }
        
        public static string SwitchToManualOnDisconnection {
            get {
                return ResourceManager.GetString("SwitchToManualOnDisconnection", resourceCulture);
            }
        }
        
        public static string SwitchToWifi {
            get {
                return ResourceManager.GetString("SwitchToWifi", resourceCulture);
            }
        }
        
        public static string UnallowedAccessPointName {
            get {
                return ResourceManager.GetString("UnallowedAccessPointName", resourceCulture);
            }
        }
        
        public static string UnsentSms {
            get {
                return ResourceManager.GetString("UnsentSms", resourceCulture);
            }
        }
        
        public static string UpdateCancelled {
            get {
                return ResourceManager.GetString("UpdateCancelled", resourceCulture);
            }
        }
        
        public static string UpdateFailed {
            get {
                return ResourceManager.GetString("UpdateFailed", resourceCulture);
            }
        }
        
        public static string UpdateNotAllowed {
            get {
                return ResourceManager.GetString("UpdateNotAllowed", resourceCulture);
            }
        }
        
        public static string UpdateVerificationFailed {
            get {
                return ResourceManager.GetString("UpdateVerificationFailed", resourceCulture);
            }
        }
        
        public static string UsbAutoRun {
            get {
                return ResourceManager.GetString("UsbAutoRun", resourceCulture);
            }
        }
        
        public static string WaitForDriverInstallation {
            get {
                return ResourceManager.GetString("WaitForDriverInstallation", resourceCulture);
            }
        }
        
        public static string WarnOnAbroadMessage {
            get {
                return ResourceManager.GetString("WarnOnAbroadMessage", resourceCulture);
            }
        }
        
        public static string WindowsServiceLaunching {
            get {
                return ResourceManager.GetString("WindowsServiceLaunching", resourceCulture);
            }
        }
        
        public static string WindowsServiceLaunchingFailed {
            get {
                return ResourceManager.GetString("WindowsServiceLaunchingFailed", resourceCulture);
            }
        }
    }
}
