namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// ADDRESS_FAMILY values (AF_*) of the IP Helper structures. af_inet is another name of
    /// InterNetwork.
    /// </summary>
    internal enum AddressFamilyKind : ushort
    {
        Unspecified = 0,
        InterNetwork = 2,
        af_inet = InterNetwork,
        af_inet6 = 23,
    }
}
