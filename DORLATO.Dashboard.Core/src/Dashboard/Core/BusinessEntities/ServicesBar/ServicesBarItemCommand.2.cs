/*
 * A services-bar item's command: a type plus a URI, a show target and a VPN action. Equality and
 * hashing both use all four properties.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities.ServicesBar
{
    public enum ServicesBarItemCommandType
    {
        Navigate,
        ManageVpn,
        Show,
        /// <summary>
        /// ShowSmsInbox shares Show's value 2, so both names parse and compare as the same member.
        /// </summary>
        ShowSmsInbox = Show,
    }

    public enum ShowCommandType
    {
        SmsInbox,
        WriteSms,
        Balance,
        Settings,
        Vpn
    }

    public class ServicesBarItemCommand
    {
        #region public properties

        public ServicesBarItemCommandType Type { get; set; }

        /// <remarks>
        /// Concrete <see cref="System.Uri"/> is created from string to ease the process of updating services bar items in xml files
        /// </remarks>
        public string TargetUri { get; set; }

        public ShowCommandType TargetCommand { get; set; }

        public VpnAction TargetVpnAction { get; set; }

        #endregion

        #region public methods

        public override bool Equals(object obj)
        {
            bool result = false;

            ServicesBarItemCommand cmd = obj as ServicesBarItemCommand;

            if (cmd != null)
            {
                // TargetUri is compared with string ==, which is ordinal and case-sensitive; two
                // null URIs match.
                result = Type == cmd.Type && TargetUri == cmd.TargetUri &&
                         TargetCommand == cmd.TargetCommand && TargetVpnAction == cmd.TargetVpnAction;
            }

            return result;
        }

        public override int GetHashCode()
        {
            // A null TargetUri hashes as empty. All four properties are settable, so a command
            // changed after it is put in a hash-based collection stays filed under its old hash.
            return Type.GetHashCode() ^ (TargetUri ?? string.Empty).GetHashCode() ^
                   TargetCommand.GetHashCode() ^ TargetVpnAction.GetHashCode();
        }

        #endregion
    }
}
