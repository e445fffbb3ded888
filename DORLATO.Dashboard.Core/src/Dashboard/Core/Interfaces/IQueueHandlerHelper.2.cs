/*
 * Accepts elements through Enqueue and holds a Procedure<T> Action plus a SwallowErrors flag.
 */
using System;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IQueueHandlerHelper<T>
    {
        bool SwallowErrors { get; set; }

        void Enqueue(T element);

        Procedure<T> Action { get; set; }
    }
}
