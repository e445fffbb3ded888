using System.Windows.Input;
using DORLATO.Dashboard.Core.Interfaces;

namespace DORLATO.Dashboard.UI.BusinessEntities
{
    /// <summary>
    /// What an exception or message popup shows: the element, and an optional link that runs
    /// Command with CommandParameter.
    /// </summary>
    public class PopupContent
    {
        public object Element { get; set; }

        public string LinkText { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        /// <summary>
        /// Lets the popup's template show the operator's branding.
        /// </summary>
        public IOperatorConfigurationService OperatorService { get; set; }
    }
}
