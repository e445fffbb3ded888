/*
 * Holds one T per closed generic type, created with new() by the static constructor on first
 * access.
 */
namespace DORLATO.Dashboard.Core.BusinessEntities
{
    public static class Singleton<T> where T : class, new()
    {
        public static T Instance
        {
            get; private set;
        }

        static Singleton()
        {
            Instance = new T();
        }
    }
}
