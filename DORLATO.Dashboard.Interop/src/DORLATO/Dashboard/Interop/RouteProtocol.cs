namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// NL_ROUTE_PROTOCOL: the origin of a route; NetMgmt marks a static route added by a program.
    /// </summary>
    internal enum RouteProtocol
    {
        RouteProtocolNetMgmt = 3,
    }
}
