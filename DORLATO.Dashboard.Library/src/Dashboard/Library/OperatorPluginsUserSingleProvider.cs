using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.DashBoard.Core.EventArguments;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// The one plug-in of a group that fits the current operator: the plug-ins support operator
    /// codes (IPluginSupport of string) and the best one for the current operator's code is
    /// chosen again whenever the operator or the plug-ins change.
    /// </summary>
    internal sealed class OperatorPluginsUserSingleProvider<T> : IOperatorPlugins<T>
        where T : class, IPluginSupport<string>
    {
        private readonly PluginsSelector<string, T> selector = new PluginsSelector<string, T>();
        private IOperatorConfigurationService operatorConfigurationService;
        private bool initialized;

        public T Current
        {
            get { return selector.Select(GetOperatorCode()); }
        }

        public void SetOperatorConfigurationService(IOperatorConfigurationService value)
        {
            operatorConfigurationService = value;
        }

        public void SetGroupName(string value)
        {
            selector.SetGroupName(value);
        }

        public void Initialize()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            selector.Initialize();
            if (operatorConfigurationService != null)
            {
                operatorConfigurationService.CurrentChanged += OnOperatorChanged;
            }

            selector.Select(GetOperatorCode());
        }

        private void OnOperatorChanged(object sender, ElementEventArgs<IOperatorConfiguration> e)
        {
            selector.Select(GetOperatorCode());
        }

        private string GetOperatorCode()
        {
            if (operatorConfigurationService == null || operatorConfigurationService.Current == null)
            {
                return null;
            }

            return operatorConfigurationService.Current.Code;
        }
    }
}
