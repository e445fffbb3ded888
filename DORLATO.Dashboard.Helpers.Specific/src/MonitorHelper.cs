/*
 * Forwards IMonitorHelper calls to Monitor, turning its ref lockTaken pattern into out parameters
 * so callers can test whether the lock was acquired.
 */
using System;
using System.Threading;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Helpers.Specific
{
    internal class MonitorHelper : IMonitorHelper
    {
        public void TryEnter(object obj, out bool lockTaken)
        {
            // Monitor.TryEnter rejects a lockTaken that is already true, so the flag must start
            // false.
            lockTaken = false;
            Monitor.TryEnter(obj, ref lockTaken);
        }

        public void TryEnter(object obj, TimeSpan timeout, out bool lockTaken)
        {
            lockTaken = false;
            Monitor.TryEnter(obj, timeout, ref lockTaken);
        }

        public void TryEnter(object obj, int millisecondsTimeout, out bool lockTaken)
        {
            lockTaken = false;
            Monitor.TryEnter(obj, millisecondsTimeout, ref lockTaken);
        }

        public void Exit(object obj)
        {
            Monitor.Exit(obj);
        }
    }
}
