/*
 * Runs an ActionStatus-returning action synchronously against transition states of T within a
 * timeout. GetCurrentStateAction supplies the state, and GoState and CancelCurrentAction steer it.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IAsyncToSyncHelper<T>
    {
        Function<T> GetCurrentStateAction { get; set; }

        void GoState(T state);

        ActionStatus DoSyncAction(Function<ActionStatus> asyncAction, TransitionsStates<T> states, ChecksTimeout timeout);

        void CancelCurrentAction();

        TransitionsStates<T> CurrentActionTransitionsStates { get; }
    }
}
