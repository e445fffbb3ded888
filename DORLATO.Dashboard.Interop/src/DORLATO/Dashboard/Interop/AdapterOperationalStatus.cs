namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// INTERNAL_IF_OPER_STATUS, the operational state of a MIB_IFROW, in Windows' order:
    /// NON_OPERATIONAL, UNREACHABLE, DISCONNECTED, CONNECTING, CONNECTED and OPERATIONAL. Each pair
    /// stands for one OperationalStatus: the first two are down, the next two dormant (no link
    /// yet), the last two up.
    /// </summary>
    internal enum AdapterOperationalStatus
    {
        Down_v4 = 0,
        Down_v6 = 1,
        Dormant_v4 = 2,
        Dormant_v6 = 3,
        Up_v4 = 4,
        Up_v6 = 5,
    }
}
