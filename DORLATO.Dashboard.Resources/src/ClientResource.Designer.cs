namespace DORLATO.Dashboard.Resources {
    using System;
    
    public class ClientResource {
        
        public static System.Collections.Generic.IDictionary<global::System.String, global::System.Resources.ResourceManager> ResourceManagers;
        
        static ClientResource() {
            ResourceManagers = new System.Collections.Generic.Dictionary<global::System.String, global::System.Resources.ResourceManager>();
            ResourceManagers["UI"] = global::DORLATO.Dashboard.Resources.Client.UITextRes.ResourceManager;
            ResourceManagers["ConnectionState"] = global::DORLATO.Dashboard.Resources.Client.ConnectionStateRes.ResourceManager;
            ResourceManagers["ConnectionStatePreposition"] = global::DORLATO.Dashboard.Resources.Client.ConnectionStatePrepositionRes.ResourceManager;
            ResourceManagers["ConnectionStatePrepositionBis"] = global::DORLATO.Dashboard.Resources.Client.ConnectionStatePrepositionBisRes.ResourceManager;
            ResourceManagers["ShortAccessTechnology"] = global::DORLATO.Dashboard.Resources.Client.ShortAccessTechnologyRes.ResourceManager;
            ResourceManagers["LongAccessTechnology"] = global::DORLATO.Dashboard.Resources.Client.LongAccessTechnologyRes.ResourceManager;
            ResourceManagers["ErrorTypes"] = global::DORLATO.Dashboard.Resources.Client.ErrorTypesRes.ResourceManager;
            ResourceManagers["RegistrationState"] = global::DORLATO.Dashboard.Resources.Client.RegistrationStateRes.ResourceManager;
            ResourceManagers["DeviceTypes"] = global::DORLATO.Dashboard.Resources.Client.DeviceTypesRes.ResourceManager;
            ResourceManagers["DownloadUpdatesValues"] = global::DORLATO.Dashboard.Resources.Client.DownloadUpdatesValuesRes.ResourceManager;
            ResourceManagers["DownloadWindow"] = global::DORLATO.Dashboard.Resources.Client.DownloadWindowRes.ResourceManager;
            ResourceManagers["ModeToTitle"] = global::DORLATO.Dashboard.Resources.Client.ModeToTitleRes.ResourceManager;
            ResourceManagers["ModeToDescription"] = global::DORLATO.Dashboard.Resources.Client.ModeToDescriptionRes.ResourceManager;
            ResourceManagers["AccessTechnoToDescription"] = global::DORLATO.Dashboard.Resources.Client.AccessTechnoToDescriptionRes.ResourceManager;
            ResourceManagers["ServiceCommandToString"] = global::DORLATO.Dashboard.Resources.Client.ServiceCommandToStringRes.ResourceManager;
            ResourceManagers["ServiceStyleToString"] = global::DORLATO.Dashboard.Resources.Client.ServiceStyleToStringRes.ResourceManager;
            ResourceManagers["ProblemsMsgs"] = global::DORLATO.Dashboard.Resources.Client.ProblemsMsgsRes.ResourceManager;
            ResourceManagers["ButtonLabel"] = global::DORLATO.Dashboard.Resources.Client.ButtonLabelRes.ResourceManager;
            ResourceManagers["MsisdnRetrievalState"] = global::DORLATO.Dashboard.Resources.Client.MsisdnRetrievalStateRes.ResourceManager;
            ResourceManagers["MsisdnRetrievalStateToolTip"] = global::DORLATO.Dashboard.Resources.Client.MsisdnRetrievalStateToolTipRes.ResourceManager;
            ResourceManagers["SmsFolders"] = global::DORLATO.Dashboard.Resources.Client.SmsFoldersRes.ResourceManager;
            ResourceManagers["SmsPreposition"] = global::DORLATO.Dashboard.Resources.Client.SmsPrepositionRes.ResourceManager;
            ResourceManagers["SmsDate"] = global::DORLATO.Dashboard.Resources.Client.SmsDateRes.ResourceManager;
            ResourceManagers["VendorId"] = global::DORLATO.Dashboard.Resources.Client.VendorIdRes.ResourceManager;
            ResourceManagers["WiFiToolTip"] = global::DORLATO.Dashboard.Resources.Client.WiFiToolTipRes.ResourceManager;
            ResourceManagers["WiFiWizards"] = global::DORLATO.Dashboard.Resources.Client.WiFiWizardsRes.ResourceManager;
            ResourceManagers["ChangePasswordTitle"] = global::DORLATO.Dashboard.Resources.Client.ChangePasswordTitleRes.ResourceManager;
            ResourceManagers["ShortPasswordLabel"] = global::DORLATO.Dashboard.Resources.Client.ShortPasswordLabelRes.ResourceManager;
            ResourceManagers["EnterPasswordLabel"] = global::DORLATO.Dashboard.Resources.Client.EnterPasswordLabelRes.ResourceManager;
            ResourceManagers["EnterOldPasswordLabel"] = global::DORLATO.Dashboard.Resources.Client.EnterOldPasswordLabelRes.ResourceManager;
            ResourceManagers["EnterNewPasswordLabel"] = global::DORLATO.Dashboard.Resources.Client.EnterNewPasswordLabelRes.ResourceManager;
            ResourceManagers["EnterNewPasswordConfirmationLabel"] = global::DORLATO.Dashboard.Resources.Client.EnterNewPasswordConfirmationLabelRes.ResourceManager;
            ResourceManagers["RememberInformation"] = global::DORLATO.Dashboard.Resources.Client.RememberInformationRes.ResourceManager;
            ResourceManagers["PasswordType"] = global::DORLATO.Dashboard.Resources.Client.PasswordTypeRes.ResourceManager;
            ResourceManagers["AdapterState"] = global::DORLATO.Dashboard.Resources.Client.AdapterStateRes.ResourceManager;
            ResourceManagers["NetworkInterfaceType"] = global::DORLATO.Dashboard.Resources.Client.NetworkInterfaceTypeRes.ResourceManager;
            ResourceManagers["OperationalStatus"] = global::DORLATO.Dashboard.Resources.Client.OperationalStatusRes.ResourceManager;
            ResourceManagers["Vpn"] = global::DORLATO.Dashboard.Resources.Client.VpnRes.ResourceManager;
            ResourceManagers["VpnActions"] = global::DORLATO.Dashboard.Resources.Client.VpnActionsRes.ResourceManager;
            ResourceManagers["SystemLinks"] = global::DORLATO.Dashboard.Resources.Client.SystemLinksRes.ResourceManager;
            ResourceManagers["PinCode"] = global::DORLATO.Dashboard.Resources.SIM.PinCode.ResourceManager;
            ResourceManagers["AdapterStats"] = global::DORLATO.Dashboard.Resources.Client.AdapterStatsRes.ResourceManager;
            ResourceManagers["FileDialogFilters"] = global::DORLATO.Dashboard.Resources.Client.FileDialogFiltersRes.ResourceManager;
            ResourceManagers["SpeedBits"] = global::DORLATO.Dashboard.Resources.Units.SpeedBitsRes.ResourceManager;
            ResourceManagers["SpeedBytes"] = global::DORLATO.Dashboard.Resources.Units.SpeedBytesRes.ResourceManager;
            ResourceManagers["VolumeBytes"] = global::DORLATO.Dashboard.Resources.Units.VolumeBytesRes.ResourceManager;
            ResourceManagers["TimeUnits"] = global::DORLATO.Dashboard.Resources.Units.TimeRes.ResourceManager;
            ResourceManagers["Operations"] = global::DORLATO.Dashboard.Resources.Client.OperationsRes.ResourceManager;
            ResourceManagers["MainConnectionType"] = global::DORLATO.Dashboard.Resources.Client.MainConnectionTypeRes.ResourceManager;
            ResourceManagers["MainConnectionTypeLong"] = global::DORLATO.Dashboard.Resources.Client.MainConnectionTypeLongRes.ResourceManager;
            ResourceManagers["Messages"] = global::DORLATO.Dashboard.Resources.UI.Messages.ResourceManager;
            ResourceManagers["UnitType"] = global::DORLATO.Dashboard.Resources.Client.UnitTypeRes.ResourceManager;
            ResourceManagers["ServicesBarLabels"] = global::DORLATO.Dashboard.Resources.Externals.ServicesBarLabelsRes.ResourceManager;
            ResourceManagers["ServicesBarToolTips"] = global::DORLATO.Dashboard.Resources.Externals.ServicesBarToolTipsRes.ResourceManager;
            ResourceManagers["ShowCommandType"] = global::DORLATO.Dashboard.Resources.Client.ShowCommandTypeRes.ResourceManager;
            ResourceManagers["DriversMessages"] = global::DORLATO.Dashboard.Resources.Externals.DriversMessagesRes.ResourceManager;
            ResourceManagers["SmsNotifications"] = global::DORLATO.Dashboard.Resources.Client.SmsNotificationsRes.ResourceManager;
            ResourceManagers["ConnectionAction"] = global::DORLATO.Dashboard.Resources.Client.ConnectionActionRes.ResourceManager;
            ResourceManagers["ConnectionActionTo"] = global::DORLATO.Dashboard.Resources.Client.ConnectionActionToRes.ResourceManager;
            ResourceManagers["ConnectorTypes"] = global::DORLATO.Dashboard.Resources.Client.ConnectorTypesRes.ResourceManager;
            ResourceManagers["Titles"] = global::DORLATO.Dashboard.Resources.UI.Titles.ResourceManager;
            ResourceManagers["InfoHeaders"] = global::DORLATO.Dashboard.Resources.Client.InfoHeadersRes.ResourceManager;
            ResourceManagers["CacheSettings"] = global::DORLATO.Dashboard.Resources.Client.CacheSettingsRes.ResourceManager;
            ResourceManagers["ThemesNames"] = global::DORLATO.Dashboard.Resources.Client.ThemesNamesRes.ResourceManager;
            ResourceManagers["WarningBox"] = global::DORLATO.Dashboard.Resources.Client.WarningBoxRes.ResourceManager;
        }
    }
}
