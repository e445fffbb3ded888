namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// RASET_* values of RASENTRY.dwType.
    /// </summary>
    internal enum RasEntryType
    {
        Phone = 1,
    }
}
