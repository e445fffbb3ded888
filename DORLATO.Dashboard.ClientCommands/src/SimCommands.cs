using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Commands;
namespace DORLATO.Dashboard.ClientCommands
{
    /// <summary>
    /// Main sim commands
    /// </summary>
    public static class SimCommands
    {
        /// <summary>
        /// Searches the operator.
        /// </summary>
        public static ICommand SearchOperator
        {
           get;
           private set;
       }
        /// <summary>
        /// Registers the operator.
        /// </summary>
       public static ICommand RegisterOperator
        {
            get;
            private set;
        }
        /// <summary>
        /// Ask the pin.
        /// </summary>
        public static ICommand AskPin
        {
            get;
            private set;
        }
        /// <summary>
        /// Enters a pin.
        /// </summary>
        public static ICommand EnterPin
        {
            get;
            private set;
        }
        /// <summary>
        /// Changes the pin.
        /// </summary>
        public static ICommand ChangePin
        {
            get;
            private set;
        }
        /// <summary>
        /// Switchs the pin activation.
        /// </summary>
        public static ICommand SwitchPinActivation
        {
            get;
            private set;
        }

        /// <summary>
        /// activate wifi
        /// </summary>
        public static ICommand ActivateWifiAccess
        {
            // This setter is public, so the instance can be replaced at run time; bindings already
            // made keep the earlier object.
            get;
            set;
        }
        /// <summary>
        /// deactivate wifi
        /// </summary>
        public static ICommand DeactivateWifiAccess
        {
            get;
            set;
        }
        /// <summary>
        /// All members are created here once; the private setters keep the first six fixed after
        /// that.
        /// </summary>
        static SimCommands()
        {
            SearchOperator = new ExRoutedCommand();
            RegisterOperator = new ExRoutedCommand();
            AskPin = new ExRoutedCommand();
            EnterPin = new ExRoutedCommand();
            ChangePin = new ExRoutedCommand();
            SwitchPinActivation = new ExRoutedCommand();
            // The Wi-Fi access commands are grouped here with the SIM commands, separate from the
            // ones in WifiCommands.
            ActivateWifiAccess = new ExRoutedCommand();
            DeactivateWifiAccess = new ExRoutedCommand();
        }
    }
}
