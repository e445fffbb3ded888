namespace DORLATO.Dashboard.Core.BusinessEntities.Cache
{
    /// <summary>
    /// Members carry default values from zero, so reordering changes any stored or compared numeric
    /// value.
    /// </summary>
    public enum CacheMode
    {
        NoCache,
        Short,
        Long,

        // The names the router plug-in's callers use: a value at most that old, or a new one.
        MaxOneSecond = Short,
        MaxTwoSeconds = Short,
        ForceRefresh = NoCache
    }
}
