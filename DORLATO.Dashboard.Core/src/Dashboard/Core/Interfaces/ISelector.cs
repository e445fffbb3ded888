using System;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// Interface used to manage an element selection in order to interact with it.
    /// </summary>
    /// <typeparam name="TKey">The identification element type.</typeparam>
    /// <typeparam name="TType">The type of the element</typeparam>
    public interface ISelector<in TKey, TType>
    {
        /// <summary>
        /// Call before Current, Find or Select are used.
        /// </summary>
        void Initialize();
        TType Current { get; }
        event EventHandler<ElementEventArgs<TType>> CurrentChanged;

        /// <summary>
        /// Looks an element up without changing Current.
        /// </summary>
        TType Find(TKey key);
        /// <summary>
        /// Makes the matching element Current, which can raise CurrentChanged.
        /// </summary>
        TType Select(TKey key);
    }
}
