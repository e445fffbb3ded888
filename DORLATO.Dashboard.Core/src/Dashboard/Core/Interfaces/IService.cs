using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Describes a service used in the Dashboard.
    /// </summary>
    public interface IService
    {
        string FriendlyName { get; }
        bool IsActive { get; }
        ServiceStatus Status { get; }

        /// <summary>
        /// Start, Suspend and Stop move the service between its Status values.
        /// </summary>
        void Start();
        void Suspend();
        void Stop();
    }
}
