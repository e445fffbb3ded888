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
        Debug,

        // The names that callers of the newer TraceWriter use, on the same scale.
        Always = None,
        Critical = User,
        Error = User,
        Warning = Advanced,
        Medium = Advanced,
        Info = Expert,
        Information = Expert,
        Informational = Expert,
        INFORM = Expert,
        Verbose = Debug,
        Development = Debug,
        Fatal = User,
        NoiseWarning = Expert
    }
}
