using System.Windows.Input;

namespace DORLATO.Dashboard.CoreUI.Commands
{
    /// <summary> Class to store commands which makes sense for
    ///  process editors or list editors. </summary>
    public static class ListCommands
    {
        /// <summary> Gets or sets the add command that is intent of an add action. </summary>
        /// <value> The add. </value>
        public static ICommand Add { get; private set; }
        /// <summary>
        /// Update, Duplicate, Delete, Export and Import are intended actions that list or process
        /// editors bind handlers to.
        /// </summary>
        public static ICommand Update { get; private set; }
        public static ICommand Duplicate { get; private set; }
        public static ICommand Delete { get; private set; }
        public static ICommand Export { get; private set; }
        public static ICommand Import { get; private set; }

        static ListCommands()
        {
            // Each command is its own ExRoutedCommand instance, so command bindings can tell the
            // actions apart, and Refresh can re-evaluate CanExecute for one action at a time.
            Add = new ExRoutedCommand();
            Update = new ExRoutedCommand();
            Duplicate = new ExRoutedCommand();
            Delete = new ExRoutedCommand();
            Export = new ExRoutedCommand();
            Import = new ExRoutedCommand();
        }
    }
}
