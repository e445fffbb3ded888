/*
 * Extends a queue of procedures with Invoke calls that run a procedure, or run a function and
 * return its result.
 */
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISingleThreadAppartementHelper : IQueueHandlerHelper<Procedure>
    {
        void Invoke(Procedure procedure);
        TResult Invoke<TResult>(Function<TResult> function);
    }
}
