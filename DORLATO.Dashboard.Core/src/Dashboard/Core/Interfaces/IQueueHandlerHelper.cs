/*
 * Declares a generic queue: elements go in through Enqueue and are handled by the settable Action,
 * with a FlushAction and switches for swallowing errors or running only the latest element.
 */
using DORLATO.Dashboard.Core.Common;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IQueueHandlerHelper<T>
    {
        bool SwallowErrors { get; set; }
        Procedure<T> Action { get; set; }
        Procedure FlushAction { get; set; }
        bool ExecuteLatestOnly { get; set; }

        void Enqueue(T element);
        void Execute();
    }
}
