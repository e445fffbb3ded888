namespace DORLATO.DashBoard.Core.Interfaces
{
    /// <summary>
    /// Create the services which will make manipulation
    /// of the library possible
    /// </summary>
    public interface ILibraryFactory
    {
        /// <summary>
        /// Creates the services wrapper.
        /// </summary>
        /// <returns></returns>
        IServices CreateServices();

        /// <summary>
        /// Initializes the user interface services.
        /// </summary>
        /// <param name="services">The services.</param>
        void InitializeServices(IServices services);

        /// <summary>
        /// Creates the task manager that schedules background, delayed and UI-thread work.
        /// </summary>
        ITaskManager CreateTaskManager();
    }
}
