namespace DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration
{
    /// <summary>
    /// Exposes the applications titles
    /// </summary>
    public interface IWindowsTitles
    {
        /// <summary>
        /// Gets the main window title
        /// </summary>
        string MainWindowTitle { get; }

        /// <summary>
        /// Gets the start up title
        /// </summary>
        string StartUpTitle { get; }

        /// <summary>
        /// Gets the starting up first line
        /// </summary>
        string StartUpFirstLine { get; }

        /// <summary>
        /// Gets the starting up 2nd line
        /// </summary>
        string StartUpSecondLine { get; }

        /// <summary>
        /// Gets the starting up 3rd line
        /// </summary>
        string StartUpThirdLine { get; }
        
        /// <summary>
        /// Gets the ending title
        /// </summary>
        string EndingTitle { get; }

        /// <summary>
        /// Gets the ending 1st line
        /// </summary>
        string EndingFirstLine { get; }

        /// <summary>
        /// Gets the ending 2nd line
        /// </summary>
        string EndingSecondLine { get; }
    }
}
