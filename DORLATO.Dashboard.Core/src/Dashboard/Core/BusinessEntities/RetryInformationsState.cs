namespace DORLATO.Dashboard.Core.BusinessEntities
{
    /// <summary>
    /// Where a retried connectivity action stands: Action while a try runs, OnWaitTime between two
    /// tries, None when no retry is running (after RetryInformations.Clear). Stopped is another
    /// name of None: callers test "State != Stopped" to know whether a retry is running.
    /// </summary>
    public enum RetryInformationsState
    {
        None = 0,
        Action,
        OnWaitTime,

        Stopped = None,
    }
}
