namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Names of the connection services, as the traces show them.
    /// </summary>
    internal static class Strings
    {
        public static string ConnectionManagerService
        {
            get { return "ConnectionManagerService"; }
        }
    }
}
