/*
 * Implements IMsgBoxFactory with the standard WPF MessageBox. Each call converts the message to
 * text, shows it with a title for its kind and reports a positive answer as true. Any exception
 * while the box is shown is swallowed and reported as false.
 */
using System;
using System.Windows;
using DORLATO.Dashboard.Settings;
using DORLATO.Dashboard.Resources.UI;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.UI.Helpers
{
    public class SafeMsgBoxWindowHelper : IMsgBoxFactory
    {
        public bool Ask(IWindow owner, string group, object message, bool isYesDefaultButton, ref bool? rememberAnswer)
        {
            MessageBoxResult button = isYesDefaultButton ? MessageBoxResult.Yes : MessageBoxResult.No;
            // owner as Window yields null for an owner that is not a Window, and the box is then
            // shown with a null owner.
            return ShowMsgBox(owner as Window, message, MessageBoxButton.YesNo, button, Titles.Question);
        }

        public void Inform(IWindow owner, string group, object message)
        {
            ShowMsgBox(owner as Window, message, MessageBoxButton.OK, MessageBoxResult.OK, Titles.Information);
        }

        public void Warn(IWindow owner, string group, object message)
        {
            ShowMsgBox(owner as Window, message, MessageBoxButton.OK, MessageBoxResult.OK, Titles.Warning);
        }


        static bool ShowMsgBox(Window owner, object message, MessageBoxButton buttons, MessageBoxResult defaultButton, string title)
        {
            try
            {
                string msg = Convert.ToString(message);
                MessageBoxResult button= MessageBox.Show(owner, msg, title, buttons, MessageBoxImage.None, defaultButton);
                return GetDialogResult(button);
            }
            catch
            {
                return false;
            }
        }

        public static bool GetDialogResult(MessageBoxResult button)
        {
            // Only OK and Yes count as acceptance; No, Cancel and None give false.
            return (button == MessageBoxResult.OK || button == MessageBoxResult.Yes);
        }
    }
}
