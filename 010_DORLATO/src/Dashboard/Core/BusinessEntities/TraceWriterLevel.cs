namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Levels rise in verbosity, so a level can be compared numerically against a threshold.
    /// </summary>
    public enum TraceWriterLevel
    {
        None,
        User,
        Advanced,
        Expert,
        Debug
    }
}
