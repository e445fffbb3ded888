/*
 * Lists the available operator configurations, exposes the current one, and lets callers select
 * another by its code, with an event signalling a change of current operator.
 */
using System.Collections.Generic;
using DORLATO.DashBoard.Core.BusinessEntities.Installation;
using DORLATO.DashBoard.Core.EventArguments;
using System;

namespace DORLATO.DashBoard.Core.Interfaces
{
    public interface IOperatorConfigurationService :  IExternalHelpersLoaderService         
    {
        IList<IOperatorConfiguration> Operators { get; }
        
        IOperatorConfiguration Current { get; }

		void Select(string operatorCode);

        event EventHandler CurrentOperatorChanged;
    }
}
