using System.Windows.Input;
using System.Windows;
namespace DORLATO.Dashboard.ClientCommands
{
    /// <summary>
    /// Tis class allows to test the command with Blend
    /// It is used mainly with the 'CommandDispatcher'
    /// </summary>
   public class CommandDataBinding : FrameworkElement, ICommandSource
    {
        /// <summary>
        /// Gets or sets the command to execute.
        /// </summary>
       public ICommand Command { get; set; }
        /// <summary>
        /// Gets or sets the command parameter.
        /// </summary>
       public object CommandParameter { get; set; }
        /// <summary>
        /// Gets or sets the command target.
        /// </summary>
       public IInputElement CommandTarget { get; set; }
    }
}
