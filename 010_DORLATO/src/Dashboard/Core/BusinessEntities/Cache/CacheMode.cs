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
        MaxOneSecond,
        MaxTwoSeconds,
        ForceRefresh
    }
}
