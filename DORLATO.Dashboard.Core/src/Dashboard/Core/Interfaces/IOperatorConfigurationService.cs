/*
 * Selects operator configurations by OperatorSelectionKey and inherits the loading flag and
 * unhandled-exception event. It adds the list of operators, a culture-aware current selection, a
 * refresh-needed event and forcing an operator by code.
 */
namespace DORLATO.Dashboard.Core.Interfaces
{
    using System;
    using System.Collections.Generic;
    using BusinessEntities;
    using OperatorConfiguration;

    public interface IOperatorConfigurationService : IExternalHelpersLoaderService, ISelector<OperatorSelectionKey, IOperatorConfiguration>
    {
        IList<IOperatorConfiguration> Operators { get; }

        SelfCultureAware<IOperatorConfiguration> CultureAwareCurrent { get; }

        event EventHandler OperatorSelectionNeedsRefresh;

        void ForceOperator(string code);
    }
}
