// The translation tables that ClientResource.ResourceManagers gathers: each class hands out the
// ResourceManager of its .resx beside it (keys are looked up by name at run time).
using System.Globalization;
using System.Resources;

namespace DORLATO.Dashboard.Resources.Client
{
    public partial class UITextRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.UITextRes", typeof(UITextRes).Assembly); }
    /// <summary>
    /// Each of these classes builds its ResourceManager once, when the type is first used, so every
    /// later read gets the same instance and its per-culture cache. The first argument is a literal
    /// base name: the namespace plus the .resx name, as embedded in the assembly given by
    /// typeof(...).Assembly. Moving or renaming the class leaves that string as it is. Renaming the
    /// .resx or its folder namespace changes the embedded name, and lookups then raise
    /// MissingManifestResourceException.
    /// </summary>
    public class ConnectionStateRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ConnectionStateRes", typeof(ConnectionStateRes).Assembly); }
    /// <summary>
    /// None of these tables declares its keys. Callers pass a name to GetString, so a misspelled
    /// key still compiles and only yields null at run time.
    /// </summary>
    public class ConnectionStatePrepositionRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ConnectionStatePrepositionRes", typeof(ConnectionStatePrepositionRes).Assembly); }
    /// <summary>
    /// This is a separate table from ConnectionStatePrepositionRes, with its own base name. Nothing
    /// here links the two tables' keys.
    /// </summary>
    public class ConnectionStatePrepositionBisRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ConnectionStatePrepositionBisRes", typeof(ConnectionStatePrepositionBisRes).Assembly); }
    /// <summary>
    /// Lookups use ResourceManager's culture fallback. For a UI culture such as fr-CA it tries
    /// fr-CA, then fr, then the neutral resources embedded beside this class.
    /// </summary>
    public class ShortAccessTechnologyRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ShortAccessTechnologyRes", typeof(ShortAccessTechnologyRes).Assembly); }
    public class ErrorTypesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ErrorTypesRes", typeof(ErrorTypesRes).Assembly); }
    public class RegistrationStateRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.RegistrationStateRes", typeof(RegistrationStateRes).Assembly); }
    public class DeviceTypesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.DeviceTypesRes", typeof(DeviceTypesRes).Assembly); }
    public class DownloadUpdatesValuesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.DownloadUpdatesValuesRes", typeof(DownloadUpdatesValuesRes).Assembly); }
    /// <summary>
    /// Calls without a culture argument read the calling thread's CultureInfo.CurrentUICulture at
    /// each call. Two threads with different UI cultures can therefore get different texts from the
    /// same instance.
    /// </summary>
    public class DownloadWindowRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.DownloadWindowRes", typeof(DownloadWindowRes).Assembly); }
    public class ModeToTitleRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ModeToTitleRes", typeof(ModeToTitleRes).Assembly); }
    public class ModeToDescriptionRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ModeToDescriptionRes", typeof(ModeToDescriptionRes).Assembly); }
    public class AccessTechnoToDescriptionRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.AccessTechnoToDescriptionRes", typeof(AccessTechnoToDescriptionRes).Assembly); }
    /// <summary>
    /// These classes have no instance members. Only the static ResourceManager is reached, so no
    /// object of them is needed.
    /// </summary>
    public class ServiceCommandToStringRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ServiceCommandToStringRes", typeof(ServiceCommandToStringRes).Assembly); }
    public class ServiceStyleToStringRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ServiceStyleToStringRes", typeof(ServiceStyleToStringRes).Assembly); }
    /// <summary>
    /// Creating the manager loads no resource set. Each language's resources are read only when a
    /// key is first requested under that culture.
    /// </summary>
    public class ButtonLabelRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ButtonLabelRes", typeof(ButtonLabelRes).Assembly); }
    public class MsisdnRetrievalStateRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.MsisdnRetrievalStateRes", typeof(MsisdnRetrievalStateRes).Assembly); }
    public class MsisdnRetrievalStateToolTipRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.MsisdnRetrievalStateToolTipRes", typeof(MsisdnRetrievalStateToolTipRes).Assembly); }
    /// <summary>
    /// SmsFoldersRes, SmsPrepositionRes and SmsDateRes are independent tables. A text built from
    /// several of them mixes entries, and each entry falls back on its own when a language lacks a
    /// key.
    /// </summary>
    public class SmsFoldersRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.SmsFoldersRes", typeof(SmsFoldersRes).Assembly); }
    public class SmsPrepositionRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.SmsPrepositionRes", typeof(SmsPrepositionRes).Assembly); }
    public class SmsDateRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.SmsDateRes", typeof(SmsDateRes).Assembly); }
    /// <summary>
    /// VendorId_12D1 passes CultureInfo.CurrentUICulture explicitly, which gives the same result as
    /// the culture-less overload used elsewhere. The culture is read at each call, not fixed when
    /// the type loads.
    /// </summary>
    public class VendorIdRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.VendorIdRes", typeof(VendorIdRes).Assembly); public static string VendorId_12D1 { get { return ResourceManager.GetString("VendorId_12D1", CultureInfo.CurrentUICulture); } } }
    public class WiFiToolTipRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.WiFiToolTipRes", typeof(WiFiToolTipRes).Assembly); }
    public class WiFiWizardsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.WiFiWizardsRes", typeof(WiFiWizardsRes).Assembly); }
    /// <summary>
    /// Each password label table has its own base name, so each carries its own entries and
    /// satellite resources per language.
    /// </summary>
    public class ChangePasswordTitleRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ChangePasswordTitleRes", typeof(ChangePasswordTitleRes).Assembly); }
    public class ShortPasswordLabelRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ShortPasswordLabelRes", typeof(ShortPasswordLabelRes).Assembly); }
    public class EnterPasswordLabelRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.EnterPasswordLabelRes", typeof(EnterPasswordLabelRes).Assembly); }
    public class EnterOldPasswordLabelRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.EnterOldPasswordLabelRes", typeof(EnterOldPasswordLabelRes).Assembly); }
    public class EnterNewPasswordLabelRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.EnterNewPasswordLabelRes", typeof(EnterNewPasswordLabelRes).Assembly); }
    public class EnterNewPasswordConfirmationLabelRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.EnterNewPasswordConfirmationLabelRes", typeof(EnterNewPasswordConfirmationLabelRes).Assembly); }
    public class RememberInformationRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.RememberInformationRes", typeof(RememberInformationRes).Assembly); }
    public partial class PasswordTypeRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.PasswordTypeRes", typeof(PasswordTypeRes).Assembly); }
    /// <summary>
    /// AdapterStateRes, NetworkInterfaceTypeRes and OperationalStatusRes are reached only through
    /// their ResourceManager. The keys they hold are set by the .resx files, not by code here.
    /// </summary>
    public class AdapterStateRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.AdapterStateRes", typeof(AdapterStateRes).Assembly); }
    public class NetworkInterfaceTypeRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.NetworkInterfaceTypeRes", typeof(NetworkInterfaceTypeRes).Assembly); }
    public class OperationalStatusRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.OperationalStatusRes", typeof(OperationalStatusRes).Assembly); }
    public partial class VpnRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.VpnRes", typeof(VpnRes).Assembly); }
    /// <summary>
    /// VpnActionsRes is a separate table from VpnRes, whose typed getters are in
    /// ClientResource.Members.cs.
    /// </summary>
    public class VpnActionsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.VpnActionsRes", typeof(VpnActionsRes).Assembly); }
    public class SystemLinksRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.SystemLinksRes", typeof(SystemLinksRes).Assembly); }
    public class AdapterStatsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.AdapterStatsRes", typeof(AdapterStatsRes).Assembly); }
    public partial class FileDialogFiltersRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.FileDialogFiltersRes", typeof(FileDialogFiltersRes).Assembly); }
    public partial class OperationsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.OperationsRes", typeof(OperationsRes).Assembly); }
    /// <summary>
    /// MainConnectionTypeRes adds typed getters on top of its manager. The keys Mobile and Wifi are
    /// spelled once here, and call sites are checked by the compiler.
    /// </summary>
    public class MainConnectionTypeRes
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.MainConnectionTypeRes", typeof(MainConnectionTypeRes).Assembly);
        /// <summary>
        /// Returns null when neither the current UI culture nor its fallbacks, down to the neutral
        /// resources, hold a Mobile entry.
        /// </summary>
        public static string Mobile { get { return ResourceManager.GetString("Mobile"); } }
        public static string Wifi { get { return ResourceManager.GetString("Wifi"); } }
    }
    public class MainConnectionTypeLongRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.MainConnectionTypeLongRes", typeof(MainConnectionTypeLongRes).Assembly); }
    public class UnitTypeRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.UnitTypeRes", typeof(UnitTypeRes).Assembly); }
    public class ShowCommandTypeRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ShowCommandTypeRes", typeof(ShowCommandTypeRes).Assembly); }
    public class SmsNotificationsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.SmsNotificationsRes", typeof(SmsNotificationsRes).Assembly); }
    public partial class ConnectionActionRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ConnectionActionRes", typeof(ConnectionActionRes).Assembly); }
    /// <summary>
    /// ConnectionActionToRes is separate from ConnectionActionRes, whose Disconnect and ReConnect
    /// getters are in ClientResource.Members.cs. The two share no manager.
    /// </summary>
    public class ConnectionActionToRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ConnectionActionToRes", typeof(ConnectionActionToRes).Assembly); }
    public class ConnectorTypesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ConnectorTypesRes", typeof(ConnectorTypesRes).Assembly); }
    public class InfoHeadersRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.InfoHeadersRes", typeof(InfoHeadersRes).Assembly); }
    public class CacheSettingsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.CacheSettingsRes", typeof(CacheSettingsRes).Assembly); }
    public class ThemesNamesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.ThemesNamesRes", typeof(ThemesNamesRes).Assembly); }
    /// <summary>
    /// Every table above loads its neutral resources from the assembly these classes compile into,
    /// and looks for other languages in that assembly's satellite assemblies.
    /// </summary>
    public class WarningBoxRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.WarningBoxRes", typeof(WarningBoxRes).Assembly); }
}

namespace DORLATO.Dashboard.Resources.SIM
{
    /// <summary>
    /// Unlike the Client tables, PinCode keeps a settable Culture. While it is null,
    /// GetString(name, null) uses the calling thread's CurrentUICulture, just as the culture-less
    /// overload does.
    /// </summary>
    public class PinCode
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.SIM.PinCode", typeof(PinCode).Assembly);

        /// <summary>
        /// This value is static and shared by all threads. Setting it to de-DE, for example, makes
        /// every later PinCode getter return German text (or its fallback) whatever each thread's
        /// UI culture is. Setting it back to null restores per-thread lookup.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Culture is read at each call, so a change to it applies to the next read without
        /// rebuilding the manager.
        /// </summary>
        public static string PinModificationMessage { get { return ResourceManager.GetString("PinModificationMessage", Culture); } }
        public static string PinUnlockMessage { get { return ResourceManager.GetString("PinUnlockMessage", Culture); } }
    }
}

namespace DORLATO.Dashboard.Resources.Units
{
    /// <summary>
    /// These unit tables follow the same pattern. Only the ResourceManager is exposed, and callers
    /// supply the keys.
    /// </summary>
    public class SpeedBitsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Units.SpeedBitsRes", typeof(SpeedBitsRes).Assembly); }
    public class SpeedBytesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Units.SpeedBytesRes", typeof(SpeedBytesRes).Assembly); }
    public class VolumeBytesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Units.VolumeBytesRes", typeof(VolumeBytesRes).Assembly); }
    public class TimeRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Units.TimeRes", typeof(TimeRes).Assembly); }
}

namespace DORLATO.Dashboard.Resources.UI
{
    /// <summary>
    /// Messages and Titles each hold their own Culture. Setting one leaves the other, PinCode and
    /// the Client tables on their own settings.
    /// </summary>
    public class Messages
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.UI.Messages", typeof(Messages).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string AskContinueStartOnError { get { return ResourceManager.GetString("AskContinueStartOnError", Culture); } }
        /// <summary>
        /// The .resx is searched by the key string, not the property name. Renaming this property
        /// alone keeps the lookup working, but changing the string without the .resx makes the
        /// getter return null.
        /// </summary>
        public static string DeactivateWifiAccessForUsbDonge { get { return ResourceManager.GetString("DeactivateWifiAccessForUsbDonge", Culture); } }
        public static string Initializing { get { return ResourceManager.GetString("Initializing", Culture); } }
        public static string MoreInfo { get { return ResourceManager.GetString("MoreInfo", Culture); } }
    }

    public class Titles
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.UI.Titles", typeof(Titles).Assembly);

        public static CultureInfo Culture { get; set; }

        public static string Information { get { return ResourceManager.GetString("Information", Culture); } }
        public static string Question { get { return ResourceManager.GetString("Question", Culture); } }
        public static string Warning { get { return ResourceManager.GetString("Warning", Culture); } }
    }
}

namespace DORLATO.Dashboard.Resources.Externals
{
    /// <summary>
    /// The Externals tables follow the same pattern. Their base names include .Externals, so their
    /// .resx files are embedded under that namespace in this assembly.
    /// </summary>
    public class ServicesBarLabelsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Externals.ServicesBarLabelsRes", typeof(ServicesBarLabelsRes).Assembly); }
    public class ServicesBarToolTipsRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Externals.ServicesBarToolTipsRes", typeof(ServicesBarToolTipsRes).Assembly); }
    public class DriversMessagesRes { public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Externals.DriversMessagesRes", typeof(DriversMessagesRes).Assembly); }
}
