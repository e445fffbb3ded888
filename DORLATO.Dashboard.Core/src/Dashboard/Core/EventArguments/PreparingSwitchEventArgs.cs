/*
 * Cancelable event arguments that carry a SwitchType and a RetryInterval. Handlers can stop the
 * operation through the Cancel flag inherited from CancelEventArgs.
 */
using System;
using System.ComponentModel;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.Core.EventArguments
{
    public class PreparingSwitchEventArgs : CancelEventArgs
    {
        #region Public Properties

        public SwitchType SwitchType { get; set; }

        public TimeSpan RetryInterval { get; set; }

        #endregion

        #region Constructors

        public PreparingSwitchEventArgs()
        { }
        #endregion


    }
}
