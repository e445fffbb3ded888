/*
 * Save returns a string id that Load<T> later takes, for class types only.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    public interface IChunckedElementManager
    {
        string Save(object element);
        
        T Load<T>(string id) where T : class;
    }
}
