using System;

namespace DORLATO.Dashboard.Core.EventArguments
{
    /// <summary>
    /// Information of disconnection event
    /// </summary>
    public class DisconnectionEventArgs : EventArgs
    {
        #region Public Properties
        /// <summary>
        /// Indicates whether is an unsoliciated disconnection
        /// </summary>
        public bool IsUnsolicited { get; set; }
        #endregion
    }
}
