/*
 * Disposable listener that registers add and remove callbacks for a plugin group. It is covariant
 * in T, which must be a reference type.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;

    using Common;

    public interface IPluginsListener<out T> : IDisposable
        where T : class

    {
        string GroupName { get; }

        IPluginsService PluginsService { get; }

        /// <summary>
        /// onRemoved returns a bool to the listener, unlike onAdded, which returns nothing.
        /// </summary>
        void Register(string groupName, Procedure<T> onAdded, Function<T, bool> onRemoved);

        void Unregister();
    }
}
