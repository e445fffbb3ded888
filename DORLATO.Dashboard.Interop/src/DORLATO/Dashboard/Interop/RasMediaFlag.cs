namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASFP_* values of RASENTRY.dwFramingProtocol.
    /// </summary>
    internal enum RasMediaFlag
    {
        Ppp = 0x1,
    }
}
