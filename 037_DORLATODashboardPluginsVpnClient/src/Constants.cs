namespace DORLATO.Dashboard.Plugins.VpnClient
{
    /// <summary>
    /// The code of the operator configuration the VPN plug-ins are offered with.
    /// </summary>
    public static class Constants
    {
        public const string Dorlato = "DORLATO";
    }
}
