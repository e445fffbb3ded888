using System.Windows.Input;

namespace DORLATO.Dashboard.Client.Common
{
    /// <summary>
    /// The PIN commands of the mobile settings: enable or disable the PIN, change it, enter it.
    /// </summary>
    public static class PinCommands
    {
        public static readonly RoutedUICommand ActivatePin = new RoutedUICommand("ActivatePin", "ActivatePin", typeof(PinCommands));

        public static readonly RoutedUICommand ChangePin = new RoutedUICommand("ChangePin", "ChangePin", typeof(PinCommands));

        public static readonly RoutedUICommand EnterPin = new RoutedUICommand("EnterPin", "EnterPin", typeof(PinCommands));
    }
}
