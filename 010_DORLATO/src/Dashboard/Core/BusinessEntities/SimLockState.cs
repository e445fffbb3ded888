namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Positional values; Ready is the default value 0.
    /// </summary>
    public enum SimLockState
    {
        Ready,
        Pin,
        Puk,
        Pin2,
        Puk2,
        Other
    }
}
