/*
 * Builds collections and helpers for the client: plain, thread-safe and Collection lists of any
 * type, an SMS collection, an exception notification handler bound to given services, and the
 * first-instance helper.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IClientFactory
    {
        IList<T> CreateList<T>();

        IThreadSafeList<T> CreateThreadSafeList<T>();

        Collection<T> CreateCollection<T>();

        Collection<Sms> CreateSmsCollection();

        INotificationHandler CreateExceptionHandler(IServices services);

        IFirstAppInstance CreateFirstInstanceHelper();
    }
}
