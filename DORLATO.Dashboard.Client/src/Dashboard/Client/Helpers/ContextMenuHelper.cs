/*
 * Stops a context menu from reopening right after a click on its source has closed it. When the
 * menu closes, the time is stored on it in an attached property. Open compares the current time
 * with that mark and refuses to open if the gap is within the quick-open setting. It also clears
 * the mark so the next click opens the menu.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.CoreUI.Helpers;

namespace DORLATO.Dashboard.Client.Helpers
{
    /// <summary>
    /// Permet d'eviter le double ouverture d'un menu contextuel quand on le ferme en cliquant sur sa source
    /// </summary>
    internal static class ContextMenuHelper
    {
        // Using a DependencyProperty as the backing store for LastClosed.  This enables animation, styling, binding, etc...
        private static readonly DependencyProperty LastClosedProperty =
            DependencyProperty.RegisterAttached("LastClosed", typeof(DateTime),
                typeof(ContextMenuHelper), new PropertyMetadata(DateTime.MinValue));

        private static DateTime GetLastClosed(DependencyObject obj)
        {
            return (DateTime)obj.GetValue(LastClosedProperty);
        }

        private static void SetLastClosed(DependencyObject obj, DateTime value)
        {
            obj.SetValue(LastClosedProperty, value);
        }

        public static bool Open(ContextMenu menu)
        {
            DateTime lastClosed = GetLastClosed(menu);

            // With the default MinValue the gap is huge, so a menu that was never closed always
            // opens. If the setting were 300 ms and the menu closed 100 ms ago, Open returns
            // false.
            TimeSpan difference = (DateTime.Now - lastClosed);
            if (difference <= GlobalSettings.Default.ContextMenuQuickOpen)
            {
                SetLastClosed(menu, DateTime.MinValue);
                return false;
            }

            menu.IsOpen = true;

            var dpd = DependencyPropertyDescriptor.FromProperty(ContextMenu.IsOpenProperty, typeof(ContextMenu));
            // Removing before adding keeps a single subscription when Open is called repeatedly.
            dpd.RemoveValueChanged(menu, menu_IsOpenChanged);
            dpd.AddValueChanged(menu, menu_IsOpenChanged);
            return true;
        }

        private static void menu_IsOpenChanged(object sender, EventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            if (menu != null)
            {
                if (!menu.IsOpen)
                {
                    // Unsubscribing on close means the handler only lives while a menu opened
                    // through Open is showing.
                    var dpd = DependencyPropertyDescriptor.FromProperty(ContextMenu.IsOpenProperty, typeof(ContextMenu));
                    dpd.RemoveValueChanged(menu, menu_IsOpenChanged);

                    SetLastClosed(menu, DateTime.Now);
                }
            }
        }
    }
}
