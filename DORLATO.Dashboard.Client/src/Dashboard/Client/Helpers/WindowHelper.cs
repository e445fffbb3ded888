/*
 * Both methods walk Application.Current.Windows. GetAllWindows keeps the top-level windows that
 * carry an identifier and are not popups. GetAllPopups searches each window's logical tree
 * recursively for popups that are open.
 */
using System.Collections.Generic;
using System.Windows;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.BusinessEntities;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// The application's open windows and popups that carry an identifier (BaseWindow,
    /// ExtendedPopup), read on the UI thread.
    /// </summary>
    internal class WindowHelper : IWindowHelper
    {
        public IList<IWindowIdentifier> GetAllWindows()
        {
            var windows = new List<IWindowIdentifier>();
            foreach (Window window in Application.Current.Windows)
            {
                var identified = window as IWindowIdentifier;
                // Popup windows are left out here, even when they carry an identifier.
                if (identified != null && !(identified is IPopupWindow))
                {
                    windows.Add(identified);
                }
            }
            return windows;
        }

        public IList<IWindowIdentifier> GetAllPopups()
        {
            var popups = new List<IWindowIdentifier>();
            foreach (Window window in Application.Current.Windows)
            {
                AddPopups(window, popups);
            }
            return popups;
        }

        /// <summary>
        /// The search is depth-first and also descends into each popup, so nested open popups are
        /// found. Children that are not DependencyObjects, such as text content, are skipped.
        /// Top-level windows themselves are never checked here.
        /// </summary>
        private static void AddPopups(DependencyObject parent, List<IWindowIdentifier> popups)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                var popup = child as IPopupWindow;
                if (popup != null && popup.IsOpen)
                {
                    popups.Add(popup);
                }
                var element = child as DependencyObject;
                if (element != null)
                {
                    AddPopups(element, popups);
                }
            }
        }
    }
}
