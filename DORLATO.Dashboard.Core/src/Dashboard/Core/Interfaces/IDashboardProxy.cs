/*
 * Initialized with a MAC address and a phone number, then steps through commands with
 * StartCommands, MoveNextCommand, GetCommand, SetResponse and Stop. Also returns credentials
 * through out parameters, logs off and checks internet access.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IDashboardProxy
    {
        void Initialize(string macAddress, string phoneNumber);
        void StartCommands();
        bool MoveNextCommand();
        string GetCommand();
        void SetResponse(string response);
        void Stop();

        void GetCredentials(out AuthenticationMode mode, out string user, out string password);
        bool LogOff();
        bool CanAccessInternet();
    }
}
