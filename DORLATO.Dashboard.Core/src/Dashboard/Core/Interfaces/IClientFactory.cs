/*
 * Creates client helpers: a notification handler, a first-instance helper and a flasher handler.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IClientFactory
    {
        INotificationHandler CreateNotificationHandler();
        IFirstAppInstance CreateFirstInstanceHelper();
        IFlasherHandler CreateFlasherHandler();
    }
}
