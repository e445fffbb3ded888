/*
 * Shaped like the System.Threading.Monitor TryEnter overloads and Exit, but reports lockTaken
 * through out rather than ref.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    public interface IMonitorHelper
    {
        void TryEnter(object obj, out bool lockTaken);

        void TryEnter(object obj, TimeSpan timeout, out bool lockTaken);

        void TryEnter(object obj, int millisecondsTimeout, out bool lockTaken);

        void Exit(object obj);
    }
}
