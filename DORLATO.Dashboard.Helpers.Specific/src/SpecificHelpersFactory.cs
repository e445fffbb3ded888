/*
 * Creates the concrete monitor, reader-writer and countdown helpers behind their Core interfaces,
 * each call returning a new instance.
 */
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Helpers.Specific
{
    public class SpecificHelpersFactory : ISpecificHelpersFactory
    {
        public IMonitorHelper CreateMonitorHelper()
        {
            return new MonitorHelper();
        }

        public IReaderWriterLockHelper CreateReaderWriterLockHelper()
        {
            // The reader-writer helper is backed by ReaderWriterLockSlim, with recursion enabled.
            return new ReaderWriterLockSlimHelper();
        }

        public ICountdownEventHelper CreateCountdownEventHelper(int initialCounts)
        {
            return new CountdownEventHelper(initialCounts);
        }
    }
}
