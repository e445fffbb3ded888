/*
 * Defines a contract that takes a MAC address and phone number, steps through commands and their
 * responses, returns credentials through out parameters, and reports log-off and internet access
 * as booleans.
 */
using DORLATO.DashBoard.Core.BusinessEntities;

namespace DORLATO.SimEap.AuthLibrary
{
    public interface IDashBoardProxy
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
