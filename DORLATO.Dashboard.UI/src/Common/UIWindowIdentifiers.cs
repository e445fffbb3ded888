namespace DORLATO.Dashboard.UI.Common
{
    /// <summary>
    /// Groups of the message boxes and popups that UI opens itself; the client uses the same names.
    /// </summary>
    public static class UIWindowIdentifiers
    {
        public const string DefaultWarn = "Warn";
    }
}
