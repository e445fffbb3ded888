/*
 * Attached FocusedElement property that moves keyboard focus to the element it is set to. Focus is
 * requested through a task manager from the factory, via InvokeInBackgroundUI, not directly in the
 * change callback.
 */
using System.Windows;
using System.Windows.Input;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Client.WpfExtensions
{
    public static class KeyboardHelper
    {
        /// <summary>
        /// Created in the static constructor; being publicly settable, callers can replace it
        /// before focus requests.
        /// </summary>
        public static ITaskManager TaskManager { get; set; }

        public static readonly DependencyProperty FocusedElementProperty =
            DependencyProperty.RegisterAttached("FocusedElement", typeof(UIElement), typeof(KeyboardHelper),
                new UIPropertyMetadata(null,FocusedElementChanged));

        static KeyboardHelper()
        {
            TaskManager = Factory.Instance.Helpers.CreateTaskManager();
        }

        public static UIElement GetFocusedElement(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(FocusedElementProperty);
        }

        public static void SetFocusedElement(DependencyObject obj, UIElement value)
        {
            obj.SetValue(FocusedElementProperty, value);
        }

        private static void FocusedElementChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = e.NewValue as UIElement;
            if (element != null)
            {
                // Setting null does nothing, and assigning the same element again raises no
                // change, so focus is not requested twice.
                TaskManager.InvokeInBackgroundUI(()=>Keyboard.Focus(element));
            }
        }
    }
}
