namespace DORLATO.Dashboard.Core.Interfaces
{
    /// <summary>
    /// The plugins of one group among which the current operator configuration picks one.
    /// </summary>
    /// <typeparam name="T">The type of the plugins.</typeparam>
    public interface IOperatorPlugins<T>
    {
        /// <summary>
        /// Call before Current is read.
        /// </summary>
        void Initialize();

        /// <summary>
        /// The plugin chosen for the current operator, or null when none fits.
        /// </summary>
        T Current { get; }
    }
}
