/*
 * Refreshable client that reports whether retrieval is supported.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IMsisdnRetrievalClient: IRefreshService
    {
        bool SupportsRetrieval();
    }
}
