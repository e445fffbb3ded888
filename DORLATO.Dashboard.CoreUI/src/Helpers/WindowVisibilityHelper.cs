/*
 * Brings a window to the foreground by showing it if hidden, restoring it from minimized and
 * activating it, then repeats the same steps recursively for each window it owns; a null window is
 * ignored.
 */
using System.Windows;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
    public static class WindowVisibilityHelper
    {
        public static void Show(Window window)
        {
            if (window == null)
            {
                return;
            }

            if (!window.IsVisible)
            {
                window.Show();
            }

            if (window.WindowState == WindowState.Minimized)
            {
                window.WindowState = WindowState.Normal;
            }

            if (!window.IsActive)
            {
                window.Activate();
            }

            // do the same job on show for children windows

            foreach (Window childWindow in window.OwnedWindows)
            {
                Show(childWindow);
            }
        }
    }
}
