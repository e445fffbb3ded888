using System.Windows;
using System.Windows.Input;

namespace DORLATO.Dashboard.CoreUI.Helpers
{
    /// <summary> A helper class to execute commands and handling events in visual tree. </summary>
    public static class CommandsHelper
    {
        /// <summary> Executes the command with an enhanced logic that allows to pass a none-routed
        /// command in a routed-context and applies the correct logic. </summary>
        /// <param name="command"> The command to be executed. </param>
        /// <param name="parameter"> The parameter to be passed to the command. </param>
        /// <param name="target"> The target to be send if command is routed. </param>
        /// <returns> <c>true</c> if command was executed; <c>false</c> otherwise. </returns>
        public static bool ExecuteCommand(ICommand command, object parameter, IInputElement target)
        {
            // A null command is reported as not executed.
            if (command != null)
            {
                RoutedCommand routedCommand = command as RoutedCommand;
                // A routed command has to be checked and run against a target element so that the
                // command bindings along that element's route are searched.
                if (routedCommand != null)
                {
                    // Execute runs only after CanExecute agrees, and the return value tells the
                    // caller whether the command actually ran.
                    if (routedCommand.CanExecute(parameter, target))
                    {
                        routedCommand.Execute(parameter, target);
                        return true;
                    }
                }
                else
                {
                    // A plain ICommand ignores the target and receives only the parameter.
                    if (command.CanExecute(parameter))
                    {
                        command.Execute(parameter);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary> Allows the user to continue bubbling the event to the
        /// parent element, without this the event would be tunneled back down. </summary>
        /// <param name="sender"> The sending element. </param>
        /// <param name="e"> The event argument to use for bubbling. </param>
        public static void ContinueBubbling(object sender, RoutedEventArgs e)
        {
            // Only FrameworkElement senders can be handled, because they are the ones that expose
            // Parent and TemplatedParent.
            var element = sender as FrameworkElement;
            if (element != null)
            {
                // The event is raised again on the logical parent. If that parent is not a
                // UIElement, for example the element is the root of a template, it goes to the
                // templated parent instead.
                if (!RaiseOn(element.Parent, e))
                    RaiseOn(element.TemplatedParent, e);
            }
        }

        /// <summary> Raises a specified event on a specified element. </summary>
        /// <param name="element"> The element to raise the event on. </param>
        /// <param name="e"> The event to raise. </param>
        /// <returns>
        ///   <c>true</c> if event was sucessfully raised; <c>false</c> otherwise. </returns>
        static private bool RaiseOn(DependencyObject element, RoutedEventArgs e)
        {
            // A parent that is not a UIElement, or a null parent, cannot raise routed events, so
            // false is returned.
            UIElement uiElement = element as UIElement;
            if (uiElement != null)
            {
                uiElement.RaiseEvent(e);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
