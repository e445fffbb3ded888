namespace DORLATO.Dashboard.Plugins.VpnClient
{
    /// <summary>
    /// The code of the operator configuration the VPN plug-ins are offered with: the DORLATO
    /// configuration's (002's OperatorConfigPlugin.Code).
    /// </summary>
    public static class Constants
    {
        public const string Dorlato = "3123";
    }
}
