/*
 * Creates monitor, reader/writer lock and countdown helpers, the last one with an initial count.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISpecificHelpersFactory
    {
        IMonitorHelper CreateMonitorHelper();
        IReaderWriterLockHelper CreateReaderWriterLockHelper();
        ICountdownEventHelper CreateCountdownEventHelper(int initialCounts);
    }
}
