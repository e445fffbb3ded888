/*
 * Extends a services bar item command with a WPF ICommand and the parameter to pass to it when the
 * item is invoked.
 */
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using System.Windows.Automation;
using System.Windows.Input;

namespace DORLATO.Dashboard.Client.BusinessEntities
{
    public class GuiServicesBarItemCommand : ServicesBarItemCommand
    {
        public ICommand Command { get; set; }
        public object Parameter { get; set; }
    }
}
