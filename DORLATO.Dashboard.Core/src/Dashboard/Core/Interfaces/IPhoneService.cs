/*
 * Calls a number, saves a call or echoes through the assigned device.
 */
using DORLATO.DashBoard.Core.BusinessEntities;
using CompositeDevice = DORLATO.Dashboard.Core.BusinessEntities.CompositeDevice;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IPhoneService
    {
        CompositeDevice Device { get; set; }

        void Call(string phoneNumber);

        void SaveCall();
        
        void Echo();
    }
}
