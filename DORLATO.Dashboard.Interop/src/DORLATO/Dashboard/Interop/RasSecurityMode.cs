namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// ET_* values of RASENTRY.dwEncryptionType.
    /// </summary>
    internal enum RasSecurityMode
    {
        Optional = 3,
    }
}
