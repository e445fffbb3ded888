namespace DORLATO.Dashboard.Core.Common
{
    /// <summary>Windows Identifiers</summary>
    public class CoreWindowIdentifiers
    {
        #region Public Properties
        /// <summary>
        /// Main window
        /// </summary>
        public static string MainWindow = "MainWindow";
        #endregion
    }
}
