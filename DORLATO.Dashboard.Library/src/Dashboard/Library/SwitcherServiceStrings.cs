/*
 * Holds the connection switcher service's display name in one shared instance that nothing outside
 * the class can create.
 */
namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Texts of the connection switcher service.
    /// </summary>
    internal sealed class SwitcherServiceStrings
    {
        private static readonly SwitcherServiceStrings _instance = new SwitcherServiceStrings();

        private SwitcherServiceStrings()
        {
        }

        public static SwitcherServiceStrings Instance
        {
            get { return _instance; }
        }

        public string FriendlyName
        {
            get { return "ConnectionSwitcher"; }
        }
    }
}
