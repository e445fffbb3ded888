/*
 * Adds typed getters to resource tables whose ResourceManager is declared in the matching partial
 * classes of ClientResource.Managers.cs. It also defines two more tables, PasswordRulesToolTipRes
 * and CharsTypesRes, each with its own manager. Every getter calls GetString without a culture, so
 * the text follows the calling thread's CurrentUICulture at each read, and a missing key yields
 * null. The partial halves must stay in the same namespace and assembly to form one class.
 */
using System.Resources;

namespace DORLATO.Dashboard.Resources.Client
{
    // The texts that the client reads by name from these resources.
    public partial class UITextRes
    {
        /// <summary>
        /// Each getter looks up its key anew on every read. ResourceManager caches the loaded
        /// resource sets, so repeated reads do not reopen the resources.
        /// </summary>
        public static string GuestAccountForbidden { get { return ResourceManager.GetString("GuestAccountForbidden"); } }
        public static string Disable { get { return ResourceManager.GetString("Disable"); } }
    }

    public partial class OperationsRes
    {
        public static string OperationSucceeded { get { return ResourceManager.GetString("OperationSucceeded"); } }
        public static string OperationFailedWithCode { get { return ResourceManager.GetString("OperationFailedWithCode"); } }
    }

    public partial class PasswordTypeRes
    {
        /// <summary>
        /// Pin, Puk, Flash, Activation and Password are five keys in one table. A language that
        /// lacks one of them falls back for that key alone.
        /// </summary>
        public static string Pin { get { return ResourceManager.GetString("Pin"); } }
        public static string Puk { get { return ResourceManager.GetString("Puk"); } }
        public static string Flash { get { return ResourceManager.GetString("Flash"); } }
        public static string Activation { get { return ResourceManager.GetString("Activation"); } }
        public static string Password { get { return ResourceManager.GetString("Password"); } }
    }

    public partial class FileDialogFiltersRes
    {
        public static string VCard { get { return ResourceManager.GetString("VCard"); } }
    }

    public partial class VpnRes
    {
        public static string Vpn { get { return ResourceManager.GetString("Vpn"); } }
        public static string VpnDisconnected { get { return ResourceManager.GetString("VpnDisconnected"); } }
        public static string ConnectionFailed { get { return ResourceManager.GetString("ConnectionFailed"); } }
        public static string DisconnectionFailed { get { return ResourceManager.GetString("DisconnectionFailed"); } }
        public static string AskForVpnDisconnection { get { return ResourceManager.GetString("AskForVpnDisconnection"); } }
    }

    public partial class ConnectionActionRes
    {
        public static string Disconnect { get { return ResourceManager.GetString("Disconnect"); } }
        public static string ReConnect { get { return ResourceManager.GetString("ReConnect"); } }
    }

    /// <summary>
    /// This class is not partial: it declares its own ResourceManager here, created once on first
    /// use of the type, with the base name spelled out like the others.
    /// </summary>
    public class PasswordRulesToolTipRes
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.PasswordRulesToolTipRes", typeof(PasswordRulesToolTipRes).Assembly);

        public static string PasswordFrom { get { return ResourceManager.GetString("PasswordFrom"); } }
        public static string PasswordFromTo { get { return ResourceManager.GetString("PasswordFromTo"); } }
        public static string PasswordOf { get { return ResourceManager.GetString("PasswordOf"); } }
        public static string PasswordTo { get { return ResourceManager.GetString("PasswordTo"); } }
        public static string PasswordNoLimit { get { return ResourceManager.GetString("PasswordNoLimit"); } }
    }

    /// <summary>
    /// Same layout as PasswordRulesToolTipRes but with a separate base name. Its keys never clash
    /// with other tables, even where names such as All or Other recur.
    /// </summary>
    public class CharsTypesRes
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("DORLATO.Dashboard.Resources.Client.CharsTypesRes", typeof(CharsTypesRes).Assembly);

        public static string All { get { return ResourceManager.GetString("All"); } }
        public static string Alphabetic { get { return ResourceManager.GetString("Alphabetic"); } }
        public static string Numeric { get { return ResourceManager.GetString("Numeric"); } }
        public static string AlphaNumeric { get { return ResourceManager.GetString("AlphaNumeric"); } }
        public static string Other { get { return ResourceManager.GetString("Other"); } }
    }
}
