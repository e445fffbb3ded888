/*
 * Service lifecycle states: start, suspend and stop steps, plus Error.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public enum ServiceStatus
    {
        NotStarted,
        Starting,
        Started,
        Suspending,
        Suspended,
        Stopping,
        Stopped,
        Error
    }
}
