using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Helpers;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// What the Library asks of the client (Factory.Instance.Client): the notification handler
    /// that shows messages, questions and exceptions, and the first instance's single-instance
    /// host.
    /// </summary>
    internal class ClientFactory : IClientFactory
    {
        public INotificationHandler CreateNotificationHandler()
        {
            return new NotificationHandler();
        }

        /// <summary>
        /// Opens the single-instance WCF host that a second launch of the program asks to show or
        /// close this one.
        /// </summary>
        public IFirstAppInstance CreateFirstInstanceHelper()
        {
            return new SingleInstanceHelperService();
        }

        /// <summary>
        /// No class in the tree shows a firmware flash as an IFlasherHandler, and nothing asks for
        /// one (the flasher itself is not in the tree).
        /// </summary>
        public IFlasherHandler CreateFlasherHandler()
        {
            return null;
        }
    }
}
