namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// DOT11_BSS_TYPE: which kinds of network a call takes in.
    /// </summary>
    internal enum WlanSsidFilter
    {
        Infrastructure = 1,
        Independent = 2,
        Any = 3,
    }
}
