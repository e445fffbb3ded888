namespace DORLATO.Dashboard.Core.Interfaces
{
    using System.Collections.Generic;
    using EventArguments;

    /// <summary>
    /// IMultiplePersistentsElementsHelper declares a serializer interface that aims to be used to solve persistent element version problems
    /// </summary>
    public interface IMultiplePersistentsElementsHelper: IService
    {
        /// <summary>
        /// Folder where named elements are stored, one per name.
        /// </summary>
        string Folder { get; set; }
        IList<string> ElementsNames { get; }

        event System.EventHandler Refreshed;
        event System.EventHandler<ElementActionEventArgs<string>> ElementActionDone;

        void DeleteAll();

        void Delete(string name);

        /// <summary>
        /// Reads back an element stored by Set under the same name.
        /// </summary>
        TResult Get<TResult>(string name); 

        void Set<T>(string name, T element);
    }
}
