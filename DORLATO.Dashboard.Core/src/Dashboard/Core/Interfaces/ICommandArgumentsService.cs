/*
 * Service answering string lookups by key, with a separate Initialize call.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface ICommandArgumentsService : IService
    {
        bool TryGetValue(string key, out string result);
        void Initialize();
    }
}
