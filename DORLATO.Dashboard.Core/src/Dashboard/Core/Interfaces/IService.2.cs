/*
 * Base contract for services: Start, Stop and an IsActive flag.
 */
namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IService
    {
        bool IsActive { get; }

        void Start();

        void Stop();
    }
}
