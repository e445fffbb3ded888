using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.Client.Interfaces
{
    /// <summary>
    /// The content the main window shows: the Full or the Light view (Views/BaseView), given its
    /// services and settings by MainWindowHelper.
    /// </summary>
    public interface IMainView
    {
        IServices Services { get; set; }

        ISettingsHelper SettingsHelper { get; set; }

        /// <summary>
        /// Shows the page or window that a services-bar or popup command names.
        /// </summary>
        void Show(ShowCommandType type);
    }
}
