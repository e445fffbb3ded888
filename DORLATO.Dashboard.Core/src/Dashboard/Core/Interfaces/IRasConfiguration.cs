/*
 * RAS dial settings: connectivity name, dial number and a collection of known APN strings.
 */
using System.Collections.Specialized;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IRasConfiguration
    {
        string ConnectivityName { get; }

        string DialNumber { get; }

        StringCollection KnownApns { get; }
    }
}
