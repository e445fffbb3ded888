namespace DORLATO.DashBoard.Core.EventArguments
{
    using System.ComponentModel;

    using DORLATO.DashBoard.Core.BusinessEntities;

    /// <summary>
    /// Provides data to switch method.
    /// </summary>
    public class SwitchEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets or sets type of period which takes software to switch network.
        /// </summary>
        public SwitchType SwitchType { get; set; }
    }
}
