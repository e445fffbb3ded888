using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Places voice calls through the device set in Device.
    /// </summary>
    public interface IPhoneService
    {
        CompositeDevice Device { get; set; }

        void Call(string phoneNumber);

        void SaveCall();
        
        void Echo();
    }
}
