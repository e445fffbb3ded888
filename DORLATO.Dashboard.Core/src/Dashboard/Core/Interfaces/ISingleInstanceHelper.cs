/*
 * Declares showing or closing the app with a success flag, reading the session user name, and
 * stopping.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ISingleInstanceHelper
    {
        string GetSessionUserName();
        bool ShowApp();
        bool CloseApp();
        void Stop();
    }
}
