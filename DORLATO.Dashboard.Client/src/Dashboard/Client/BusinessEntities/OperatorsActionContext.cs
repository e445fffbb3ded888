using System;
using System.Collections.Generic;
using System.Windows;
using DORLATO.Dashboard.Client.Properties;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;

namespace DORLATO.Dashboard.Client.BusinessEntities
{
    /// <summary>
    /// Encapsulates the context associated to OperatorsLoader
    /// </summary>
    public class OperatorsActionContext : NotifyObject
    {
        /// <summary>
        /// Keeps an instance of the network operators found by the scan
        /// </summary>
        IList<NetworkOperator> _operators;
        /// <summary>
        /// Holds the last scan result with a lifetime of NetworksSearchLifeTime; AreOperatorsFresh
        /// checks it.
        /// </summary>
        SoftReference<IList<NetworkOperator>> PreviousOperators { get; set; }
        /// <summary>
        /// Gets the instance of the network operators
        /// </summary>
        public IList<NetworkOperator> Operators
        {
            set
            {
                // Every assignment restarts the freshness lifetime, including an assignment of
                // null.
                SetProperty("Operators", ref _operators, value);
                PreviousOperators = 
                    new SoftReference<IList<NetworkOperator>>(
                        value,
                        GlobalSettings.Default.NetworksSearchLifeTime);
            }

            get
            {
                return _operators;
            }
        }

        OperatorsAction _action;

        /// <summary>
        /// Gets or sets the current action for this context
        /// </summary>
        public OperatorsAction Action
        {
            get 
            { 
                return _action; 
            }
            set 
            { 
                SetProperty("Action", ref _action, value); 
            }
        }

        public OperatorsActionContext()
        {
            Action = OperatorsAction.Nothing;
        }

        /// <summary>
        /// Returns false when nothing has been assigned yet or when the soft reference is no longer
        /// alive, which tells the caller a new scan is needed.
        /// </summary>
        public bool AreOperatorsFresh()
        {
            return PreviousOperators != null && PreviousOperators.IsAlive();
        }
    }
}
