namespace DORLATO.DashBoard.Client.Properties
{
    /// <summary>
    ///   Une classe de ressource inscrite de façon stricte permettant, entre autres, 
    ///   de rechercher des chaînes localisées.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DORLATO.DashBoard.Client.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource inscrite de façon stricte.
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
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Remote Assistance has been uninstalled. Please remove Remote Assistance from your using PC.
        /// </summary>
        public static string AbortDownload {
            get {
                return ResourceManager.GetString("AbortDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Set APN to {0}.
        /// </summary>
        public static string AccessPointNameUpdated {
            get {
                return ResourceManager.GetString("AccessPointNameUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Access technology changed {0}{1}.
        /// </summary>
        public static string AccessTechnologyChanged {
            get {
                return ResourceManager.GetString("AccessTechnologyChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à /install;.
        /// </summary>
        public static string AfterInstallKeyword {
            get {
                return ResourceManager.GetString("AfterInstallKeyword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dashboard did not launch successfully.
        ///
        ///.
        /// </summary>
        public static string AppStartFailed {
            get {
                return ResourceManager.GetString("AppStartFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A DashBoard update is available, DashBoard will automatically be closed when the update process starts. Do you want to install this update now? 
        ///.
        /// </summary>
        public static string AutoUpdateMsg {
            get {
                return ResourceManager.GetString("AutoUpdateMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Incorrect PIN code.
        /// </summary>
        public static string BadPinCode {
            get {
                return ResourceManager.GetString("BadPinCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The SIM card is blocked. Please input the PUK code to unlock it and to select a new PIN code.
        /// </summary>
        public static string BadPukCode {
            get {
                return ResourceManager.GetString("BadPukCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Your times radio network (2G/3G/4G) is only compatible with DORLATO broadband service. Before accessing the web portal service on radio times network - 2G/3G/4G -, you need to deactivate your broadband service by using the dedicated interface.
        ///Do you want to go to this interface?.
        /// </summary>
        public static string Bup619 {
            get {
                return ResourceManager.GetString("Bup619", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Il n&apos;est pas possible de se connecter au portail DORLATO à l&apos;étranger.
        ///  La connexion à Internet est possible avec d&apos;autres dispositifs électroniques dans le rayon de couverture du MiFi prépayé, dans le respect des conditions internet à l&apos;étranger (voir page d&apos;accueil du portail).
        ///.
        /// </summary>
        public static string Bup619AndRoaming {
            get {
                return ResourceManager.GetString("Bup619AndRoaming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You are going to change your services of remote access,
        ///this will involve a decrease in performances of the connection momentarily.
        ///Confirm ?.
        /// </summary>
        public static string BupChangeConfirm {
            get {
                return ResourceManager.GetString("BupChangeConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An error occurs during the process a change of services. Please contact your service company.
        /// </summary>
        public static string BupRollback {
            get {
                return ResourceManager.GetString("BupRollback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Here is a selection of services of remote access, this selection is recommended according to your usefor remote access on a radio network.
        /// </summary>
        public static string BupSelection {
            get {
                return ResourceManager.GetString("BupSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You are about to close the dashboard. Your connection will be terminated. Are you sure you want to quit the dashboard?.
        /// </summary>
        public static string CloseActionsConfirm {
            get {
                return ResourceManager.GetString("CloseActionsConfirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The Dashboard will be closed.  Are you sure you want to quit the dashboard?.
        /// </summary>
        public static string CloseConfirmation {
            get {
                return ResourceManager.GetString("CloseConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You are connected to the 3G network. Closing the Dashboard will also terminate your internet connection.  
        ///Are you still sure you wish to close the Dashboard?.
        /// </summary>
        public static string CloseConfirmationWhenConnected {
            get {
                return ResourceManager.GetString("CloseConfirmationWhenConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The software installation is about to be ended. Are you sure you want to abort the installation? . 
        ///In this case, you won&apos;t be able to connect to the Internet.
        /// </summary>
        public static string CloseInstallConfirmation {
            get {
                return ResourceManager.GetString("CloseInstallConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You are about to activate your broadband service on a roaming network. You may have to pay a roaming transmission fees according to the conditions of your contract.
        ///Are you sure you want to continue?.
        /// </summary>
        public static string ConfirmAbroadActivation {
            get {
                return ResourceManager.GetString("ConfirmAbroadActivation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Are you sure you want to delete the contact &apos;{0}&apos;?.
        /// </summary>
        public static string ContactDeletion {
            get {
                return ResourceManager.GetString("ContactDeletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Invalid configuration file. Please contact your service company.
        /// </summary>
        public static string CorruptedConfigFile {
            get {
                return ResourceManager.GetString("CorruptedConfigFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO DashBoard will be closed.
        /// </summary>
        public static string DashBoardKillMessgae {
            get {
                return ResourceManager.GetString("DashBoardKillMessgae", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Are you sure you want to delete this SMS from your SIM card?.
        /// </summary>
        public static string DeleteSmsConfirmation {
            get {
                return ResourceManager.GetString("DeleteSmsConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à There are too many error messages to be displayed..
        /// </summary>
        public static string ErrorsOverflow {
            get {
                return ResourceManager.GetString("ErrorsOverflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO DashBoard.
        /// </summary>
        public static string InformationTitle {
            get {
                return ResourceManager.GetString("InformationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Initializing .
        /// </summary>
        public static string Initializing {
            get {
                return ResourceManager.GetString("Initializing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO DashBoard software is now installed..
        /// </summary>
        public static string InstallationEnd {
            get {
                return ResourceManager.GetString("InstallationEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Install script not found.
        /// </summary>
        public static string InstallScriptNotFound {
            get {
                return ResourceManager.GetString("InstallScriptNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The update signature is invalid!.
        /// </summary>
        public static string InvalidKey {
            get {
                return ResourceManager.GetString("InvalidKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A connection to DORLATO 3G+ Internet is established - Voice Services are unavailable during the connection..
        /// </summary>
        public static string LaunchFileMessage {
            get {
                return ResourceManager.GetString("LaunchFileMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (Icône).
        /// </summary>
        public static System.Drawing.Icon mobileConnection {
            get {
                object obj = ResourceManager.GetObject("mobileConnection", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Are you sure you want to delete the following contacts: &apos;{0}&apos;?.
        /// </summary>
        public static string MultipleContactsDeletion {
            get {
                return ResourceManager.GetString("MultipleContactsDeletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO Dashboard is already running and can only be used one user at the same time.
        /// </summary>
        public static string MultipleSession {
            get {
                return ResourceManager.GetString("MultipleSession", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (Icône).
        /// </summary>
        public static System.Drawing.Icon noConnection {
            get {
                object obj = ResourceManager.GetObject("noConnection", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Your Dashboard is up to date..
        /// </summary>
        public static string NoUpdate {
            get {
                return ResourceManager.GetString("NoUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Entry of the phone number is mandatory.
        /// </summary>
        public static string PhoneNumberDemanded {
            get {
                return ResourceManager.GetString("PhoneNumberDemanded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Your SIM card doesn&apos;t allow roaming..
        /// </summary>
        public static string PhoneNumberNotAllowedAbroad {
            get {
                return ResourceManager.GetString("PhoneNumberNotAllowedAbroad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Your SIM card doesn&apos;t belonging to the French operator..
        /// </summary>
        public static string PhoneNumberNotAllowedUnknownOperator {
            get {
                return ResourceManager.GetString("PhoneNumberNotAllowedUnknownOperator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Set phone number to {0} using connection id {1}.
        /// </summary>
        public static string PhoneNumberUpdated {
            get {
                return ResourceManager.GetString("PhoneNumberUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à PIN codes completions are different.
        /// </summary>
        public static string PinCodesDifferent {
            get {
                return ResourceManager.GetString("PinCodesDifferent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The old PIN code is the same as the new one.
        /// </summary>
        public static string PinCodesNoChange {
            get {
                return ResourceManager.GetString("PinCodesNoChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Install is preparing.
        /// </summary>
        public static string PreparingInstall {
            get {
                return ResourceManager.GetString("PreparingInstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Setup failed to create a new profile.
        /// </summary>
        public static string ProfileCreationFailed {
            get {
                return ResourceManager.GetString("ProfileCreationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Failed to delete the selected profile.
        /// </summary>
        public static string ProfileDeletionFailed {
            get {
                return ResourceManager.GetString("ProfileDeletionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Are you sure you want to delete the selected profile?.
        /// </summary>
        public static string ProfileDeletionQuestion {
            get {
                return ResourceManager.GetString("ProfileDeletionQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Setup failed to edit the selected profile.
        /// </summary>
        public static string ProfileEditionFailed {
            get {
                return ResourceManager.GetString("ProfileEditionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO DashBoard.
        /// </summary>
        public static string QuestionTitle {
            get {
                return ResourceManager.GetString("QuestionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Your SIM card is not allowed to use services with the mobile broadband service. Please contact the company providing your line.
        /// </summary>
        public static string Ras734 {
            get {
                return ResourceManager.GetString("Ras734", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Please temporarily Disconnect your other internet devices.
        /// </summary>
        public static string RasUnplugHint {
            get {
                return ResourceManager.GetString("RasUnplugHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Failed to launch remote assistance process.
        /// </summary>
        public static string RemoteAssistanceLaunchFailed {
            get {
                return ResourceManager.GetString("RemoteAssistanceLaunchFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Remote Assistance uninstall failed for {0}.
        /// </summary>
        public static string RemoteAssistanceUninstallFailed {
            get {
                return ResourceManager.GetString("RemoteAssistanceUninstallFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Remote Assistance uninstalled successfully for {0}.
        /// </summary>
        public static string RemoteAssistanceUninstallSuccess {
            get {
                return ResourceManager.GetString("RemoteAssistanceUninstallSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Click to ressend this SMS.
        /// </summary>
        public static string ResendLinkText {
            get {
                return ResourceManager.GetString("ResendLinkText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Are you sure you want to resend the following SMS to {0} contacts: &apos;{1}&apos;?.
        /// </summary>
        public static string ResendManySms {
            get {
                return ResourceManager.GetString("ResendManySms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Do you want to resend following SMS to {0}: &apos;{1}&apos;?.
        /// </summary>
        public static string ResendOneSms {
            get {
                return ResourceManager.GetString("ResendOneSms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Reset done.
        /// </summary>
        public static string ResetDone {
            get {
                return ResourceManager.GetString("ResetDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An abnormal error has terminated the dashboard execution. Please restart the dashboard. 
        ///.
        /// </summary>
        public static string RestartAfterExceptions {
            get {
                return ResourceManager.GetString("RestartAfterExceptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à 04E8.
        /// </summary>
        public static string SamsungVendorId {
            get {
                return ResourceManager.GetString("SamsungVendorId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à the serial port is not available. Please close all application using a serial port before connecting to the service.
        /// </summary>
        public static string SerialPortExceptionHint {
            get {
                return ResourceManager.GetString("SerialPortExceptionHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Your computer is not compatible with the DashBoard service. 
        ///.
        /// </summary>
        public static string ServiceDown {
            get {
                return ResourceManager.GetString("ServiceDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à ClickAndInstall.exe.
        /// </summary>
        public static string ServiceHandlerApp {
            get {
                return ResourceManager.GetString("ServiceHandlerApp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à /install;.
        /// </summary>
        public static string ServiceHandlerArgs {
            get {
                return ResourceManager.GetString("ServiceHandlerArgs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à An error occured during DashBoard service launch, please restart your computer and relaunch the DashBoard. If the DashBoard service doesn’t work, reinstall it and launch it in &apos;Administrator&apos; mode.
        /// </summary>
        public static string ServiceLaunchFailed {
            get {
                return ResourceManager.GetString("ServiceLaunchFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DashBoard service launch will take approximately one minute, please don&apos;t launch the DashBoard during this time.
        /// </summary>
        public static string ServiceLaunching {
            get {
                return ResourceManager.GetString("ServiceLaunching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à A problem occured when launching the DashBoard service, please close all applications using a serial port then relaunch the DashBoard. 
        ///
        ///Click OK to Launch DashBoard in simulated offline mode.
        /// </summary>
        public static string ServiceLaunchingFailed {
            get {
                return ResourceManager.GetString("ServiceLaunchingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dummy device deactivated.
        /// </summary>
        public static string SimulatedDeviceDeactivated {
            get {
                return ResourceManager.GetString("SimulatedDeviceDeactivated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Setting manufacturer to &apos;{0}&apos;.
        /// </summary>
        public static string SimulatedDeviceManufacturer {
            get {
                return ResourceManager.GetString("SimulatedDeviceManufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Setting product id to &apos;{0}&apos;.
        /// </summary>
        public static string SimulatedDeviceProductId {
            get {
                return ResourceManager.GetString("SimulatedDeviceProductId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Dummy device (v{0}) added. Now using &apos;{1}&apos; &apos;{2}&apos; &apos;{3}&apos;.
        /// </summary>
        public static string SimulatedDeviceUpdated {
            get {
                return ResourceManager.GetString("SimulatedDeviceUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Setting vendor id to &apos;{0}&apos;.
        /// </summary>
        public static string SimulatedDeviceVendorId {
            get {
                return ResourceManager.GetString("SimulatedDeviceVendorId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO DashBoard.
        /// </summary>
        public static string SmsWarningTitle {
            get {
                return ResourceManager.GetString("SmsWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Please activate your Wifi to connect to : {0}.
        /// </summary>
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Please disable your Wifi to connect to 3G.
        /// </summary>
        public static string SwitchTo3G {
            get {
                return ResourceManager.GetString("SwitchTo3G", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Please enable your Wifi or your Ethernet Card to connect to : {0}.
        /// </summary>
        public static string SwitchToWifi {
            get {
                return ResourceManager.GetString("SwitchToWifi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à There are SMS left in the queue; should we empty the queue now.
        /// </summary>
        public static string UnsentSms {
            get {
                return ResourceManager.GetString("UnsentSms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The update process has been cancelled.
        /// </summary>
        public static string UpdateCancelled {
            get {
                return ResourceManager.GetString("UpdateCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à The update file verification failed!.
        /// </summary>
        public static string UpdateVerificationFailed {
            get {
                return ResourceManager.GetString("UpdateVerificationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO DashBoard service installation detected, please restart your computer, start the setup.exe (available on your USB key) and then re-launch the ClickAndInstall file accessible on your USB key.
        /// </summary>
        public static string UrlCaptureRegex {
            get {
                return ResourceManager.GetString("UrlCaptureRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (\w+):\\setup.exe.
        /// </summary>
        public static string UsbAutoRun {
            get {
                return ResourceManager.GetString("UsbAutoRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à Installation of device drivers is in progress, please wait until the device is ready before clicking here, otherwise the DashBoard service will not be able to monitor your device..
        /// </summary>
        public static string WaitForDriverInstallation {
            get {
                return ResourceManager.GetString("WaitForDriverInstallation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à DORLATO DashBoard.
        /// </summary>
        public static string WarningTitle {
            get {
                return ResourceManager.GetString("WarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à You are currently abroad.  
        ///
        ///Please remember the terms and conditions for connection to the Dorlato+ service abroad. 
        ///Please consult the home page of Dorlato+ for further information.
        ///
        ///Connecting to a network outside French territory may result in additional costs. To stay informed, please observe the informational messages displayed when the Dorlato+ application is opened..
        /// </summary>
        public static string WarnOnAbroadMessage {
            get {
                return ResourceManager.GetString("WarnOnAbroadMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à (Icône).
        /// </summary>
        public static System.Drawing.Icon wifiConnection {
            get {
                object obj = ResourceManager.GetObject("wifiConnection", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Recherche une chaîne localisée semblable à {0} ({1}/{2}).
        /// </summary>
        public static string XamlTextFormat {
            get {
                return ResourceManager.GetString("XamlTextFormat", resourceCulture);
            }
        }
    }
}
